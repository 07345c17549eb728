namespace MailClient.Contact
{
    /// <summary>An address (URL) a contact's card names.</summary>
    public class ContactHomepage
    {
        public ContactHomepage(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
