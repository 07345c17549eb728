namespace MailClient.UI.Controls.Chat
{
    /// <summary>What the system is asked to do with a link the chat hands it.</summary>
    public enum ShellVerb
    {
        /// <summary>Open it (a web page in the system's browser).</summary>
        Open,
    }
}
