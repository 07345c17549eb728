namespace MailClient.Contact
{
    /// <summary>
    /// A contact's address on a chat service.
    /// </summary>
    public class ContactIM
    {
        public ContactIM(string uin)
        {
            Uin = uin;
        }

        /// <summary>The contact's id on the service (an XMPP address, a user id...).</summary>
        public string Uin { get; }
    }
}
