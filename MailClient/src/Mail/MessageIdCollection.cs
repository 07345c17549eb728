using System.Collections.Generic;
using System.Linq;

namespace MailClient.Mail
{
    /// <summary>The ids of a References or In-Reply-To header.</summary>
    public class MessageIdCollection : List<MessageId>
    {
        public MessageIdCollection()
        {
        }

        public MessageIdCollection(IEnumerable<MessageId> ids) : base(ids ?? Enumerable.Empty<MessageId>())
        {
        }

        /// <summary>The header form: each id in angle brackets, separated by spaces.</summary>
        public string ToEncodedString() => string.Join(" ", this.Where(id => !id.IsEmpty).Select(id => id.ToEncodedString()));
    }
}
