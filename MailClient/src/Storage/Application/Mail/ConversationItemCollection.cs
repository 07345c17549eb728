using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Query;

namespace MailClient.Storage.Application.Mail
{
    /// <summary>
    /// The conversations of a folder: its messages grouped by ConversationId. A conversation is
    /// unseen (recent, matching a query) when one of its messages is.
    /// </summary>
    public class ConversationItemCollection
    {
        private readonly Func<IEnumerable<MailItem>> messages;

        internal ConversationItemCollection(Func<IEnumerable<MailItem>> messages)
        {
            this.messages = messages;
        }

        private int CountWhere(Func<MailItem, bool> predicate) => messages().GroupBy(m => m.ConversationId).Count(c => c.Any(predicate));

        public int Count => CountWhere(m => true);

        public int CountUnseen => CountWhere(MailItemCollection.IsUnseen);

        public int CountRecent => CountWhere(MailItemCollection.IsRecent);

        public int GetCount(QueryCondition query) => CountWhere(query.Matches);

        public int GetCountUnseen(QueryCondition query) => CountWhere(m => MailItemCollection.IsUnseen(m) && query.Matches(m));

        public int GetCountRecent(QueryCondition query) => CountWhere(m => MailItemCollection.IsRecent(m) && query.Matches(m));
    }
}
