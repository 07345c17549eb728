using MailClient.Accounts.IM;

namespace MailClient.Attachments
{
    public static class AttachmentIdExtensions
    {
        extension(IAttachment attachment)
        {
            /// <summary>The id of a chat message's attachment within its account's history (IMAccountAttachment.Oid); 0 for any other attachment.</summary>
            public ulong Oid => attachment is IMAccountAttachment chatAttachment ? chatAttachment.Oid : 0;
        }
    }
}
