namespace MailClient.UI.Mail
{
    /// <summary>A mail's translation: whether the pane shows it or the original.</summary>
    public interface ITranslation
    {
        bool Show { get; set; }
    }
}
