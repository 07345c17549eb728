namespace MailClient.Contact
{
    /// <summary>What an e-mail address of a contact is for (its vCard TYPE).</summary>
    public enum ContactEmailType
    {
        Home,
        Work,
        Other
    }
}
