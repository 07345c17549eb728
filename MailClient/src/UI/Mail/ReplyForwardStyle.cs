namespace MailClient.UI.Mail
{
    /// <summary>How a forwarded message carries the original: quoted in its text, or attached.</summary>
    public enum ReplyForwardStyle
    {
        Inline,
        Attachment
    }
}
