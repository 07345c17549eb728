using System.Collections.Generic;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.IM.Query
{
    /// <summary>The message whose id (on the server) is the one given.</summary>
    public class UniqueIdQuery<T> : QueryCondition, IIMMessageQuery
    {
        public UniqueIdQuery(T uniqueId)
        {
            UniqueId = uniqueId;
        }

        public T UniqueId { get; }

        public bool Matches(IMMessage message) => EqualityComparer<T>.Default.Equals((T)(object)message.UniqueId, UniqueId);

        /// <summary>A mail is no chat message.</summary>
        public override bool Matches(MailItem item) => false;
    }
}
