using System.Collections.Concurrent;

namespace MailClient.UI.Mail
{
    /// <summary>The mails shown translated (kept in memory only), by their id; the ones set back to their original are left out.</summary>
    public class InMemoryTranslationCache
    {
        private readonly ConcurrentDictionary<string, bool> translated = new ConcurrentDictionary<string, bool>();

        /// <summary>The mail is shown translated.</summary>
        public void SetTranslated(string mailId)
        {
            if (mailId != null)
                translated[mailId] = true;
        }

        /// <summary>The mail is shown in its original language again.</summary>
        public void SetShowOriginal(string mailId)
        {
            if (mailId != null)
                translated.TryRemove(mailId, out _);
        }

        public bool GetIsInMemoryTranslated(string mailId)
        {
            return mailId != null && translated.ContainsKey(mailId);
        }
    }
}
