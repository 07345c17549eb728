/*
 * A query condition that matches a mail item by its HasAttachments value.
 */
using MailClient.Storage.Application.Mail;

namespace MailClient.Storage.Query
{
    /// <summary>Messages with an attachment.</summary>
    public class AttachmentQuery : QueryCondition
    {
        public override bool Matches(MailItem item) => item.HasAttachments;
    }
}
