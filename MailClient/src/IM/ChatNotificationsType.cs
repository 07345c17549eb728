namespace MailClient.IM
{
    /// <summary>Which messages of a thread (or channel) the user is told of.</summary>
    public enum ChatNotificationsType
    {
        /// <summary>Every message.</summary>
        All,
        /// <summary>Those that mention the user.</summary>
        Mentions,
        None
    }
}
