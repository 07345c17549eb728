using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MailClient.Emoji
{
    /// <summary>
    /// Emoji of a list whose name, or a word of it (between '_'), begins with the text typed; the
    /// most used first, then by name.
    /// </summary>
    public class EmojiSuggestionProvider : IEmojiSuggestionProvider<EmojiItem>
    {
        private readonly IEnumerable<EmojiItem> emoji;

        public EmojiSuggestionProvider(IEnumerable<EmojiItem> emoji)
        {
            this.emoji = emoji;
        }

        public IEnumerable<EmojiItem> GetSuggestions(string text, int maxCount, CultureInfo culture)
        {
            var compare = culture.CompareInfo;
            return emoji
                .Where(e => e.Name.Split('_').Prepend(e.Name).Any(word => compare.IsPrefix(word, text, CompareOptions.IgnoreCase)))
                .OrderByDescending(e => e.Priority)
                .ThenBy(e => e.Name, System.StringComparer.Create(culture, true))
                .Take(maxCount)
                .ToList();
        }
    }
}
