namespace MailClient.UI.Mail
{
    /// <summary>The format a message is composed in.</summary>
    public enum MessageFormatType
    {
        Plain,
        Html
    }
}
