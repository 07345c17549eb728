using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.Mail.Query
{
    /// <summary>The date keys messages are sorted by (conversations by their newest message).</summary>
    public static class MailSort
    {
        public static readonly SortField ReceivedDate = new SortField(nameof(ReceivedDate), o => o is MailItem m ? m.ReceivedDate : ((ConversationItem)o).ReceivedDate);

        public static readonly SortField ShowAfterDate = new SortField(nameof(ShowAfterDate), o => o is MailItem m ? m.ShowAfterDate : ((ConversationItem)o).ShowAfterDate);

        /// <summary>When it was sent (its Date header).</summary>
        public static readonly SortField OriginationDate = new SortField(nameof(OriginationDate), o => o is MailItem m ? m.Envelope.OriginationDate : ((ConversationItem)o).Date);
    }
}
