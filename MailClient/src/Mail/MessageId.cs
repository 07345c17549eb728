using System;

namespace MailClient.Mail
{
    /// <summary>A Message-ID (without its angle brackets); an empty one stands for none.</summary>
    public class MessageId : IEquatable<MessageId>
    {
        public MessageId()
        {
            Id = string.Empty;
        }

        public MessageId(string id)
        {
            Id = Strip(id);
        }

        public string Id { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Id);

        /// <summary>From the header form "&lt;id&gt;".</summary>
        public static MessageId FromEncodedString(string encoded)
        {
            return new MessageId(encoded);
        }

        /// <summary>A new unique id at the given domain.</summary>
        public static MessageId Create(string domain)
        {
            return new MessageId(MimeKit.Utils.MimeUtils.GenerateMessageId(string.IsNullOrEmpty(domain) ? "localhost" : domain));
        }

        /// <summary>The header form "&lt;id&gt;" (empty for none).</summary>
        public string ToEncodedString() => IsEmpty ? string.Empty : "<" + Id + ">";

        public override string ToString() => Id;

        public bool Equals(MessageId other) => other != null && string.Equals(Id, other.Id, StringComparison.Ordinal);

        public override bool Equals(object obj) => Equals(obj as MessageId);

        public override int GetHashCode() => Id.GetHashCode();

        private static string Strip(string id)
        {
            id = (id ?? string.Empty).Trim();
            if (id.StartsWith("<") && id.EndsWith(">"))
                id = id.Substring(1, id.Length - 2);
            return id;
        }
    }
}
