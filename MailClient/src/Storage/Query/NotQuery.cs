/*
 * A query condition that inverts another condition, so an inner AND or OR can be negated as a
 * whole.
 */
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Items not matching its condition.</summary>
    public class NotQuery : QueryCondition
    {
        private readonly QueryCondition condition;

        public NotQuery(QueryCondition condition)
        {
            this.condition = condition;
        }

        public override bool Matches(MailItem item) => !condition.Matches(item);
    }
}
