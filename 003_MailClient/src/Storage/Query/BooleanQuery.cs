using System.Linq;
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Items matching every one of its conditions.</summary>
    public class BooleanQuery : QueryCondition
    {
        private readonly QueryCondition[] conditions;

        private BooleanQuery(QueryCondition[] conditions)
        {
            this.conditions = conditions;
        }

        public static QueryCondition MatchAll(params QueryCondition[] conditions) => new BooleanQuery(conditions);

        public override bool Matches(MailItem item) => conditions.All(c => c.Matches(item));
    }
}
