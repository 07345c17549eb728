namespace MailClient.UI
{
    /// <summary>What the system's shell is asked to do with a file or address.</summary>
    public enum ShellVerb
    {
        /// <summary>Open it in the program the system has for it (a web address in the browser).</summary>
        Open
    }
}
