namespace MailClient.Contact
{
    /// <summary>What a contact is: a person or organization, or a group of contacts.</summary>
    public enum ContactType
    {
        Contact,
        Group
    }
}
