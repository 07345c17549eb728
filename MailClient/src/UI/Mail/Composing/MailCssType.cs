namespace MailClient.UI.Mail.Composing
{
    /// <summary>Which style sheet a message document gets: the composer's, or the plain text one.</summary>
    public enum MailCssType
    {
        Composer,
        Plain
    }
}
