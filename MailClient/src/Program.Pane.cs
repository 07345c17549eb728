using MailClient.UI.Mail;

namespace MailClient
{
    public static partial class Program
    {
        /// <summary>The translation of mails in the reading pane.</summary>
        public static TranslateHelper TranslateHelper { get; } = new TranslateHelper();

        /// <summary>The mails the reading pane shows translated.</summary>
        public static InMemoryTranslationCache InMemoryTranslationCache { get; } = new InMemoryTranslationCache();
    }
}
