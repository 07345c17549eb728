using System.Collections.Generic;
using System.Linq;

namespace MailClient.Emoji.Slack
{
    /// <summary>
    /// The standard emoji by their short names (the names chat services give them, as "thumbsup"):
    /// the emoji of a name, and the name of an emoji.
    /// </summary>
    public class SlackEmojiParser
    {
        public static SlackEmojiParser Instance { get; } = new SlackEmojiParser();

        private readonly Dictionary<string, SlackEmoji> byName;
        private readonly Dictionary<string, SlackEmoji> byCharacters;

        private SlackEmojiParser()
        {
            var all = EmojiList.All.Select(e => new SlackEmoji(e.Name, e.Characters)).ToList();
            byName = all.GroupBy(e => e.ShortName).ToDictionary(g => g.Key, g => g.First());
            byCharacters = all.GroupBy(e => e.Characters).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>The emoji of the short name (with or without its colons); null for an unknown name.</summary>
        public SlackEmoji GetEmojiByShortName(string shortName) =>
            shortName != null && byName.TryGetValue(shortName.Trim(':'), out var emoji) ? emoji : null;

        /// <summary>The short name of the emoji's characters; null for an unknown emoji.</summary>
        public string GetSlackEmojiShortName(string characters) =>
            characters != null && byCharacters.TryGetValue(characters, out var emoji) ? emoji.ShortName : null;

        /// <summary>An emoji with its short name; it is written as its characters.</summary>
        public class SlackEmoji
        {
            public SlackEmoji(string shortName, string characters)
            {
                ShortName = shortName;
                Characters = characters;
            }

            public string ShortName { get; }

            public string Characters { get; }

            public override string ToString() => Characters;
        }
    }
}
