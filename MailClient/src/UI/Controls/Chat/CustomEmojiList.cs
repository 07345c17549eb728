/*
 * Holds a string-to-string custom emoji map and an Enabled flag, and raises EmojiListChanged when
 * a new map is assigned.
 */
using MailClient.Storage.Application.IM;
using System;
using System.Collections.Generic;
#nullable enable

namespace MailClient.UI.Controls.Chat
{
    public class CustomEmojiList
    {
        private IReadOnlyDictionary<string, string> list;

        public CustomEmojiList(IReadOnlyDictionary<string, string> customEmoji)
        {
            list = customEmoji;
        }

        public bool Enabled { set; get; }

        public IReadOnlyDictionary<string, string> List
        {
            get => list;
            set
            {
                // The event fires only when a different instance is assigned; reassigning the same
                // map, or changing its contents, raises nothing.
                if (!ReferenceEquals(list, value))
                {
                    list = value;

                    this.EmojiListChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler? EmojiListChanged;
    }
}
