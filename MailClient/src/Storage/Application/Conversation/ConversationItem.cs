using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MailClient.Accounts;
using MailClient.Categories;
using MailClient.Mail;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;

namespace MailClient.Storage.Application.Conversation
{
    /// <summary>
    /// The messages of a folder that belong to one conversation (grouped by References /
    /// In-Reply-To, MailItem.ConversationId), shown as one row: the newest message speaks for it.
    /// </summary>
    public class ConversationItem : IMailMessageItem
    {
        public ConversationItem(Folder folder, string conversationId, IEnumerable<MailItem> messages)
        {
            Folder = folder;
            ConversationId = conversationId;
            MailItems = messages.OrderBy(m => m.ReceivedDate).ToList();
        }

        /// <summary>The folder (or view) it was found in.</summary>
        public Folder Folder { get; }

        public string ConversationId { get; }

        /// <summary>Its messages, oldest first.</summary>
        public IReadOnlyList<MailItem> MailItems { get; }

        private MailItem Newest => MailItems[MailItems.Count - 1];

        /// <summary>The message that speaks for it: its newest.</summary>
        public MailItem DataObject => Newest;

        public int MessageCount => MailItems.Count;

        public string Subject => Newest.MimeMessage.Subject ?? string.Empty;

        public string AccountId => Newest.AccountId;

        public bool IsUnread => MailItems.Any(m => m.IsUnread);

        public string Preview => Newest.Preview;

        public bool HasAttachments => MailItems.Any(m => m.HasAttachments);

        public bool IsFlagged => MailItems.Any(m => m.Flagged);

        /// <summary>When its newest message was sent.</summary>
        public DateTime Date => Newest.MimeMessage.Date == DateTimeOffset.MinValue ? Newest.ReceivedDate : Newest.MimeMessage.Date.LocalDateTime;

        public DateTime ReceivedDate => Newest.ReceivedDate;

        public DateTime ShowAfterDate => Newest.ShowAfterDate;

        /// <summary>The latest time a reply is waited for on one of its messages; null for none.</summary>
        public DateTime? LastReplyNotificationMessage => MailItems.Max(m => m.NotifyWhenReplied);

        /// <summary>Those who wrote its messages, each once, in the order they first wrote.</summary>
        public IList<ConversationPerson> Senders => People(m => m.MimeMessage.From);

        /// <summary>Those its messages went to (To and Cc), each once.</summary>
        public IList<ConversationPerson> Recipients => People(m => m.MimeMessage.To.Concat(m.MimeMessage.Cc));

        /// <summary>The categories of its messages together.</summary>
        public IList<string> CategoryNames => MailItems.SelectMany(m => m.CategoryNames).Distinct().ToList();

        public IEnumerable<CategoryItem> GetDisplayCategories(Folder folder) => CategoryNames.Select(name => new CategoryItem(name, name, null));

        /// <summary>The name of the account holding it.</summary>
        public string GetAccountName() => Program.AccountManager.GetAccountById(AccountId)?.Configuration.AccountName ?? string.Empty;

        /// <summary>The picture of the address of the account holding it, at that size; null without one.</summary>
        public Image GetAccountAvatar(Size size)
        {
            var account = Program.AccountManager.GetAccountById(AccountId) as MailClient.Accounts.IMailAccount;
            using var avatar = Program.AvatarManager.GetAvatar(account?.MailConfiguration.EmailAddress?.Address);
            return avatar == null ? null : new Bitmap(avatar, size);
        }

        public override bool Equals(object obj) => obj is ConversationItem other && other.ConversationId == ConversationId && Equals(other.Folder, Folder);

        public override int GetHashCode() => ConversationId.GetHashCode();

        private IList<ConversationPerson> People(Func<MailItem, IEnumerable<MimeKit.InternetAddress>> addresses)
        {
            return MailItems
                .SelectMany(addresses)
                .OfType<MimeKit.MailboxAddress>()
                .GroupBy(a => a.Address.ToLowerInvariant())
                .Select(g => new ConversationPerson(new MailAddress(g.First().Address, g.First().Name ?? string.Empty)))
                .ToList();
        }
    }
}
