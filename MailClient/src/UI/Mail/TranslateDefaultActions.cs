using System.Collections.Concurrent;

namespace MailClient.UI.Mail
{
    /// <summary>What is done with mails in a language without asking: translate them, or never offer to.</summary>
    public class TranslateDefaultActions
    {
        public enum TranslateActionType
        {
            Ask,
            Always,
            Never
        }

        private readonly ConcurrentDictionary<string, TranslateActionType> actions = new ConcurrentDictionary<string, TranslateActionType>();

        public void SetTranslateAction(string language, TranslateActionType action)
        {
            actions[language] = action;
        }

        /// <summary>What is done with mails in the language; Ask when nothing was chosen.</summary>
        public TranslateActionType GetTranslateAction(string language)
        {
            return language != null && actions.TryGetValue(language, out var action) ? action : TranslateActionType.Ask;
        }
    }
}
