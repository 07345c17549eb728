/*
 * A query condition that matches a mail item when its ConversationId is exactly equal to the
 * stored conversation id, using ordinal string equality.
 */
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.Mail.Query
{
    /// <summary>The messages of one conversation (MailItem.ConversationId).</summary>
    public class ConversationIdQuery : QueryCondition
    {
        private readonly string conversationId;

        public ConversationIdQuery(string conversationId)
        {
            this.conversationId = conversationId;
        }

        /// <summary>
        /// A null id matches only items whose ConversationId is null.
        /// </summary>
        public override bool Matches(MailItem item) => item.ConversationId == conversationId;
    }
}
