using MailClient.Attachments;

namespace MailClient.Accounts.IM
{
    /// <summary>A file that came with (or was sent in) a chat message.</summary>
    public interface IMAccountAttachment : IAttachment
    {
        /// <summary>Its id within the account's history.</summary>
        ulong Oid { get; }
    }
}
