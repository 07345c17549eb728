using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MailClient.Mail;
using MailClient.Mail.Classification;
using MailClient.Storage.Mail;
using MimeKit;

namespace MailClient.Storage.Application.Mail
{
    /// <summary>
    /// A message of the local store, kept as its text (an .eml file) with its flags, its
    /// categories and the user's note on it.
    /// </summary>
    public class MailItem : MimeMessageMail, IMailMessageItem
    {
        private MailFlags flags;
        private string notes;
        private string accountId;
        private MailClassification classification;
        private DateTime? notifyWhenReplied;

        public MailItem(string message)
            : this(Guid.NewGuid().ToString("N"), message, MailFlags.None)
        {
        }

        /// <summary>A message to be kept, as the mail's text.</summary>
        public MailItem(IMail mail)
            : this(ToText(mail))
        {
        }

        /// <summary>
        /// A message to be kept for the account (of that id): received (or queued) at
        /// receivedDate, with the reply reminder, note and categories given (null for none) and
        /// its classification.
        /// </summary>
        public MailItem(IMail mail, string accountId, DateTime receivedDate, DateTime? notifyWhenReplied, string notes, IEnumerable<string> categoryNames, MailClassification classification)
            : this(ToText(mail))
        {
            this.accountId = accountId;
            ReceivedDate = receivedDate;
            this.notifyWhenReplied = notifyWhenReplied;
            this.notes = notes;
            CategoryNames = categoryNames?.ToList() ?? new List<string>();
            this.classification = classification;
        }

        internal MailItem(string message, MailFlags flags)
            : this(Guid.NewGuid().ToString("N"), message, flags)
        {
        }

        internal MailItem(string id, string message, MailFlags flags)
            : base(Parse(message))
        {
            Id = id;
            Message = message;
            this.flags = flags;
            ReceivedDate = MimeMessage.Date == DateTimeOffset.MinValue ? DateTime.Now : MimeMessage.Date.LocalDateTime;
        }

        /// <summary>Names the message in the store.</summary>
        public string Id { get; }

        /// <summary>The message as sent: its header fields, a blank line, its body.</summary>
        public string Message { get; }

        /// <summary>The folder holding the message; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        /// <summary>The id of the account whose folder holds it.</summary>
        public string AccountId => Folder?.Account?.Configuration.ConfigurationUID ?? accountId;

        /// <summary>What kind of mail it is (newsletter, social...); setting it saves the folder.</summary>
        public MailClassification Classification
        {
            get => classification;
            set
            {
                classification = value;
                Save();
            }
        }

        /// <summary>The classification as read from the store, without saving.</summary>
        internal MailClassification ClassificationValue
        {
            set => classification = value;
        }

        /// <summary>Setting them saves the folder; the first Answered or Forwarded set the reply or forward date.</summary>
        public MailFlags Flags
        {
            get => flags;
            set
            {
                if ((value & MailFlags.Answered) != 0 && ReplyDate == DateTime.MinValue)
                    ReplyDate = DateTime.UtcNow;
                if ((value & MailFlags.Forwarded) != 0 && ForwardDate == DateTime.MinValue)
                    ForwardDate = DateTime.UtcNow;
                flags = value;
                Save();
            }
        }

        /// <summary>The categories it is put in (by name); saved with the folder.</summary>
        public List<string> CategoryNames { get; internal set; } = new List<string>();

        /// <summary>The user's own note on the message; setting it saves the folder.</summary>
        public string Notes
        {
            get => notes;
            set
            {
                notes = value;
                Save();
            }
        }

        /// <summary>The note as read from the store, without saving.</summary>
        internal string NotesValue
        {
            set => notes = value;
        }

        /// <summary>When it came in: the store's time of receipt, else the date it was sent.</summary>
        public DateTime ReceivedDate { get; internal set; }

        /// <summary>When it is shown in lists: when it came in.</summary>
        public DateTime ShowAfterDate => ReceivedDate;

        /// <summary>When it was first marked answered (MailFlags.Answered); DateTime.MinValue before.</summary>
        public DateTime ReplyDate { get; internal set; }

        /// <summary>When it was first marked forwarded (MailFlags.Forwarded); DateTime.MinValue before.</summary>
        public DateTime ForwardDate { get; internal set; }

        /// <summary>For a sent message: when to remind the user if no reply has come; null for none. Setting it saves the folder.</summary>
        public DateTime? NotifyWhenReplied
        {
            get => notifyWhenReplied;
            set
            {
                notifyWhenReplied = value;
                Save();
            }
        }

        /// <summary>The reminder time as read from the store, without saving.</summary>
        internal DateTime? NotifyWhenRepliedValue
        {
            set => notifyWhenReplied = value;
        }

        public string Subject => Envelope.Subject;

        /// <summary>The start of its text (up to 256 characters, on one line); empty for none.</summary>
        public string Preview
        {
            get
            {
                string text = MimeMessage.TextBody ?? Regex.Replace(MimeMessage.HtmlBody ?? string.Empty, "<[^>]*>", " ");
                text = Regex.Replace(System.Net.WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
                return text.Length > 256 ? text.Substring(0, 256) : text;
            }
        }

        public bool HasAttachments => MimeMessage.Attachments.Any();

        /// <summary>Waiting in the Outbox to be sent, or synchronized.</summary>
        public MailSyncState SyncState => Folder?.SpecialType == SpecialFolderType.Outbox ? MailSyncState.PendingSend : MailSyncState.Synchronized;

        /// <summary>Its flags that tell what was done with it: flagged, subscribed, answered, forwarded.</summary>
        public MailFlags ActionFlags => Flags & (MailFlags.Flag | MailFlags.Subscribed | MailFlags.Answered | MailFlags.Forwarded);

        /// <summary>Setting it marks the message read or unread and saves the folder.</summary>
        public bool IsUnread
        {
            get => (Flags & MailFlags.Read) == 0;
            set => Flags = value ? Flags & ~MailFlags.Read : Flags | MailFlags.Read;
        }

        public bool IsDraft => (Flags & MailFlags.Draft) != 0;

        public bool Flagged
        {
            get => (Flags & MailFlags.Flag) != 0;
            set => Flags = value ? Flags | MailFlags.Flag : Flags & ~MailFlags.Flag;
        }

        /// <summary>What the message is marked with, as the list's quick filters ask.</summary>
        public MailClient.Storage.Application.ItemFlags ItemFlags
        {
            get
            {
                var result = MailClient.Storage.Application.ItemFlags.None;
                if (MimeMessage.BodyParts.Any(p => p.ContentType.IsMimeType("text", "calendar")))
                    result |= MailClient.Storage.Application.ItemFlags.HasInvitation;
                if (!string.IsNullOrEmpty(Notes))
                    result |= MailClient.Storage.Application.ItemFlags.HasNote;
                if (MimeMessage.HtmlBody is string html && Regex.IsMatch(html, @"<img\b(?=[^>]*\bwidth\s*=\s*[""']?1\b)(?=[^>]*\bheight\s*=\s*[""']?1\b)[^>]*>", RegexOptions.IgnoreCase))
                    result |= MailClient.Storage.Application.ItemFlags.HasTrackingPixel;
                return result;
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

        public override bool Equals(object obj) => obj is MailItem other && other.Id == Id;

        public override int GetHashCode() => Id.GetHashCode();

        private static string ToText(IMail mail)
        {
            using var stream = new MemoryStream();
            mail.MimeMessage.WriteTo(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static MimeMessage Parse(string message)
        {
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(message));
            return MimeMessage.Load(stream);
        }

        /// <summary>Sets the flags without saving (the caller saves the folder).</summary>
        internal void SetFlags(MailFlags value) => flags = value;

        private void Save() => Folder?.Store?.Save(Folder);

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
