using MailClient.UI;

namespace MailClient.Mail
{
    public static class AttachmentExtensions
    {
        /// <summary>What kind of file the attachment is (an attached message is an e-mail whatever its name).</summary>
        public static UIUtils.FileItemType GetAttachmentType(this Attachment attachment)
        {
            return MailClient.UI.Mail.CommonOperations.GetAttachmentType(attachment);
        }
    }
}
