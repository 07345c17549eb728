namespace MailClient.UI.Mail
{
    /// <summary>The translation of mails: what is done with each language.</summary>
    public class TranslateHelper
    {
        public TranslateDefaultActions TranslateDefaultActions { get; } = new TranslateDefaultActions();
    }
}
