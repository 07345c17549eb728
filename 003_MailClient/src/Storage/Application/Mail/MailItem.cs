using System;
using System.IO;
using System.Text.RegularExpressions;

namespace MailClient.Storage.Application.Mail
{
    /// <summary>
    /// A message of the local store, kept as its text (an .eml file) with its flags.
    /// </summary>
    public class MailItem
    {
        private MailFlags flags;

        public MailItem(string message)
            : this(Guid.NewGuid().ToString("N"), message, MailFlags.None)
        {
        }

        internal MailItem(string id, string message, MailFlags flags)
        {
            Id = id;
            Message = message;
            this.flags = flags;
        }

        /// <summary>Names the message in the store.</summary>
        public string Id { get; }

        /// <summary>The message as sent: its header fields, a blank line, its body.</summary>
        public string Message { get; }

        /// <summary>The folder holding the message; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        /// <summary>Setting them saves the folder.</summary>
        public MailFlags Flags
        {
            get => flags;
            set
            {
                flags = value;
                Folder?.Store?.Save(Folder);
            }
        }

        /// <summary>
        /// Tells the messages of one conversation: the first message its References name, else
        /// the one it replies to, else its own Message-ID (its store id without one).
        /// </summary>
        public string ConversationId
        {
            get
            {
                foreach (var name in new[] { "References", "In-Reply-To", "Message-ID" })
                {
                    var id = Regex.Match(GetHeader(name) ?? string.Empty, "<[^>]+>");
                    if (id.Success)
                        return id.Value;
                }
                return Id;
            }
        }

        /// <summary>The value of the first header field of that name, its folded lines joined; null without one.</summary>
        private string GetHeader(string name)
        {
            string value = null;
            using var reader = new StringReader(Message);
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
            {
                if (char.IsWhiteSpace(line[0]))
                {
                    if (value != null)
                        value += " " + line.Trim();
                }
                else if (value != null)
                    break;
                else if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                    value = line.Substring(name.Length + 1).Trim();
            }
            return value;
        }
    }
}
