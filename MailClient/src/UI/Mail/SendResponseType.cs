namespace MailClient.UI.Mail
{
    /// <summary>What the composer was opened for; it chooses the signature and template presets.</summary>
    public enum SendResponseType
    {
        New,
        Reply,
        Forward,
        Draft,
        Resend,
        FromExternal,
        Template,
        Invitation
    }
}
