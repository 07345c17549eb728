namespace MailClient.Contact
{
    /// <summary>Who may see a contact (the vCard CLASS values).</summary>
    public enum StandardContactClass
    {
        PublicClass,
        PrivateClass,
        ConfidentialClass,
        /// <summary>A channel the user only reads (nothing can be sent to it).</summary>
        ReceiveOnly,
        /// <summary>A conversation the user deleted (or left): nothing can be sent to it.</summary>
        Trash,
        /// <summary>A channel member the service has disabled (shown as such in the channel).</summary>
        Blocked
    }
}
