using System;

namespace MailClient.Storage.Mail
{
    /// <summary>What a row of a message list shows of a message or a conversation.</summary>
    public interface IMailMessageItem
    {
        string Subject { get; }

        DateTime ReceivedDate { get; }

        /// <summary>The start of its text; empty for none.</summary>
        string Preview { get; }

        bool HasAttachments { get; }

        bool IsUnread { get; }
    }
}
