using System.Collections.Generic;

namespace MailClient.UI.Controls.Emoticons
{
    /// <summary>The emoticons the editor offers: each with the texts that write it (":-)", ":)").</summary>
    public static class Emoticons
    {
        /// <summary>An emoticon: its name and the texts that write it, the usual one first.</summary>
        public class Emoticon
        {
            public Emoticon(string name, string emoji, params string[] stringRepresentations)
            {
                Name = name;
                Emoji = emoji;
                StringRepresentations = stringRepresentations;
            }

            public string Name { get; }

            /// <summary>The emoji character the emoticon is shown as.</summary>
            public string Emoji { get; }

            public string[] StringRepresentations { get; }
        }

        public static IReadOnlyList<Emoticon> All { get; } = new[]
        {
            new Emoticon("smile", "\U0001F642", ":-)", ":)"),
            new Emoticon("grin", "\U0001F600", ":-D", ":D"),
            new Emoticon("wink", "\U0001F609", ";-)", ";)"),
            new Emoticon("sad", "\U0001F641", ":-(", ":("),
            new Emoticon("cry", "\U0001F622", ":'(", ":'-("),
            new Emoticon("tongue", "\U0001F61B", ":-P", ":P"),
            new Emoticon("surprised", "\U0001F62E", ":-O", ":O"),
            new Emoticon("kiss", "\U0001F618", ":-*", ":*"),
            new Emoticon("cool", "\U0001F60E", "8-)", "B-)"),
            new Emoticon("confused", "\U0001F615", ":-/", ":/"),
            new Emoticon("angry", "\U0001F620", ">:-(", ">:("),
            new Emoticon("heart", "\u2764\uFE0F", "<3"),
        };
    }
}
