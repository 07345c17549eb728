/*
 * A query condition that accepts every mail item and every chat message. It can serve as a filter
 * that passes everything for both kinds of item.
 */
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.IM.Query;

namespace MailClient.Storage.Query
{
    /// <summary>Every item.</summary>
    public class TrueQuery : QueryCondition, IIMMessageQuery
    {
        public override bool Matches(MailItem item) => true;

        public bool Matches(IMMessage message) => true;
    }
}
