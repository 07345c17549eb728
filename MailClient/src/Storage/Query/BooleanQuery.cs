using System.Linq;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.IM.Query;

namespace MailClient.Storage.Query
{
    /// <summary>Items matching every one of its conditions (MatchAll), or any one of them (MatchAny).</summary>
    public class BooleanQuery : QueryCondition, IIMMessageQuery
    {
        private readonly QueryCondition[] conditions;
        private readonly bool any;

        private BooleanQuery(QueryCondition[] conditions, bool any)
        {
            this.conditions = conditions;
            this.any = any;
        }

        public static QueryCondition MatchAll(params QueryCondition[] conditions) => new BooleanQuery(conditions, false);

        public static QueryCondition MatchAny(params QueryCondition[] conditions) => new BooleanQuery(conditions, true);

        public override bool Matches(MailItem item) => any ? conditions.Any(c => c.Matches(item)) : conditions.All(c => c.Matches(item));

        /// <summary>A chat message, by the conditions that select chat messages (a condition for mail only matches none).</summary>
        public bool Matches(IMMessage message)
        {
            return any ? conditions.Any(c => c is IIMMessageQuery q && q.Matches(message)) : conditions.All(c => c is IIMMessageQuery q && q.Matches(message));
        }
    }
}
