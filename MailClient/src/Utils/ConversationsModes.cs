namespace MailClient.Utils
{
    /// <summary>
    /// Whether mail is shown in conversations: on, or turned off by the program for the user.
    /// </summary>
    public enum ConversationsModes
    {
        Enabled,
        AutoDisabled
    }
}
