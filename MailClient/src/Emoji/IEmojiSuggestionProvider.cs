using System.Collections.Generic;
using System.Globalization;

namespace MailClient.Emoji
{
    /// <summary>Gives the emoji whose names match what is typed.</summary>
    public interface IEmojiSuggestionProvider<TEmoji>
    {
        /// <summary>At most maxCount emoji matching the text, in the culture's terms.</summary>
        IEnumerable<TEmoji> GetSuggestions(string text, int maxCount, CultureInfo culture);
    }
}
