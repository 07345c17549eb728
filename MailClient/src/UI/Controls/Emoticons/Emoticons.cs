using System.Collections.Generic;

namespace MailClient.UI.Controls.Emoticons
{
    /// <summary>The emoticons the editor offers: each with the texts that write it (":-)", ":)").</summary>
    public static partial class Emoticons
    {
        /// <summary>An emoticon: its name and the texts that write it, the usual one first.</summary>
        public class Emoticon
        {
            public Emoticon(string name, string emoji, double emojiVersion, params string[] stringRepresentations)
            {
                Name = name;
                Emoji = emoji;
                EmojiVersion = emojiVersion;
                StringRepresentations = stringRepresentations;
            }

            public string Name { get; }

            /// <summary>The emoji character the emoticon is shown as.</summary>
            public string Emoji { get; }

            /// <summary>The version of the Emoji standard that brought the emoji.</summary>
            public double EmojiVersion { get; }

            public string[] StringRepresentations { get; }
        }

        public static IReadOnlyList<Emoticon> All { get; } = new[]
        {
            new Emoticon("smile", "\U0001F642", 1.0, ":-)", ":)"),
            new Emoticon("grin", "\U0001F600", 1.0, ":-D", ":D"),
            new Emoticon("wink", "\U0001F609", 1.0, ";-)", ";)"),
            new Emoticon("sad", "\U0001F641", 1.0, ":-(", ":("),
            new Emoticon("cry", "\U0001F622", 1.0, ":'(", ":'-("),
            new Emoticon("tongue", "\U0001F61B", 1.0, ":-P", ":P"),
            new Emoticon("surprised", "\U0001F62E", 1.0, ":-O", ":O"),
            new Emoticon("kiss", "\U0001F618", 1.0, ":-*", ":*"),
            new Emoticon("cool", "\U0001F60E", 1.0, "8-)", "B-)"),
            new Emoticon("confused", "\U0001F615", 1.0, ":-/", ":/"),
            new Emoticon("angry", "\U0001F620", 1.0, ">:-(", ">:("),
            new Emoticon("heart", "\u2764\uFE0F", 1.0, "<3"),
        };
    }
}
