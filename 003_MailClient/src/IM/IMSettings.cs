namespace MailClient.IM
{
    /// <summary>The settings of writing chat messages (kept in the program's settings).</summary>
    public class IMSettings
    {
        /// <summary>Enter sends the message being written (the program's SendMessageOnEnter setting).</summary>
        public bool UseEnter => Program.Settings.SendMessageOnEnter;
    }
}
