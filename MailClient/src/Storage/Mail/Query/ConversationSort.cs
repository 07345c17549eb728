using System;
using System.Linq;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.Mail.Query
{
    /// <summary>The keys a list of conversations is sorted by (a message counts as a conversation of one).</summary>
    public static class ConversationSort
    {
        public static readonly SortField IsFlagged = Field(nameof(IsFlagged), c => c.IsFlagged);

        public static readonly SortField IsUnread = Field(nameof(IsUnread), c => c.IsUnread);

        /// <summary>By its senders as shown.</summary>
        public static readonly SortField Senders = Field(nameof(Senders), c => string.Join(", ", c.Senders.Select(p => p.Address.ToString())));

        public static readonly SortField Recipients = Field(nameof(Recipients), c => string.Join(", ", c.Recipients.Select(p => p.Address.ToString())));

        public static readonly SortField Subject = Field(nameof(Subject), c => c.Subject);

        public static readonly SortField OriginationDate = Field(nameof(MailSort.OriginationDate), c => c.Date);

        public static readonly SortField ReceivedDate = Field(nameof(MailSort.ReceivedDate), c => c.ReceivedDate);

        public static readonly SortField ShowAfterDate = Field(nameof(MailSort.ShowAfterDate), c => c.ShowAfterDate);

        public static readonly SortField HasAttachments = Field(nameof(HasAttachments), c => c.HasAttachments);

        /// <summary>Whether one of its messages is encrypted (S/MIME or PGP/MIME).</summary>
        public static readonly SortField HasEncryptedMessages = Field(nameof(HasEncryptedMessages), c => c.MailItems.Any(m => m.MimeMessage.Body.ContentType.IsMimeType("multipart", "encrypted") || m.MimeMessage.Body.ContentType.IsMimeType("application", "pkcs7-mime")));

        /// <summary>Whether one of its messages is signed.</summary>
        public static readonly SortField HasSignedMessages = Field(nameof(HasSignedMessages), c => c.MailItems.Any(m => m.MimeMessage.Body.ContentType.IsMimeType("multipart", "signed")));

        /// <summary>Whether one of its messages was put off (shown later than it came in).</summary>
        public static readonly SortField EverSnoozed = Field(nameof(EverSnoozed), c => c.MailItems.Any(m => m.ShowAfterDate > m.ReceivedDate));

        public static readonly SortField MessageCount = Field(nameof(MessageCount), c => c.MessageCount);

        public static readonly SortField HasTrackingPixelMessages = Field(nameof(HasTrackingPixelMessages), c => c.MailItems.Any(m => (m.ItemFlags & Application.ItemFlags.HasTrackingPixel) != 0));

        /// <summary>By the notes on its messages.</summary>
        public static readonly SortField Notes = Field(nameof(Notes), c => string.Concat(c.MailItems.Select(m => m.Notes)));

        /// <summary>Conversations with a message waiting to be sent after the others.</summary>
        public static readonly SortField SyncState = Field(nameof(SyncState), c => c.MailItems.Max(m => m.SyncState));

        public static readonly SortField Preview = Field(nameof(Preview), c => c.Preview);

        public static readonly SortField Classification = Field(nameof(Classification), c => c.DataObject.Classification);

        /// <summary>By its categories' names as shown (localize gives a category's shown name).</summary>
        public static SortField GetCategorySort(Func<string, string> localize) => Field("Categories", c => string.Join(", ", c.CategoryNames.Select(localize).OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase)));

        /// <summary>By its account's name as shown (accountName gives it from the account's id).</summary>
        public static SortField GetAccountSort(Func<string, string> accountName) => Field("Account", c => accountName(c.AccountId));

        private static SortField Field(string expression, Func<ConversationItem, IComparable> key) => new SortField(expression, o => key(o as ConversationItem ?? new ConversationItem(((MailItem)o).Folder, ((MailItem)o).ConversationId, new[] { (MailItem)o })));
    }
}
