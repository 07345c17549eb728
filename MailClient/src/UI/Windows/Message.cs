namespace MailClient.UI.Windows
{
    /// <summary>
    /// The program's window messages. The conversation list names this type in an alias only, so
    /// that a bare Message there is this and not the Windows Forms one; it holds no messages yet.
    /// </summary>
    public static class Message
    {
    }
}
