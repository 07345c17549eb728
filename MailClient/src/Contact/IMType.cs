namespace MailClient.Contact
{
    /// <summary>
    /// The chat service an address belongs to.
    /// </summary>
    public enum IMType
    {
        /// <summary>The program's own user (a draft kept here).</summary>
        MyOwnLocalContactIMType,
        Jabber
    }
}
