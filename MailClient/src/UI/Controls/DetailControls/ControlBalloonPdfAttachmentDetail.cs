using System;
using MailClient.Mail;

namespace MailClient.UI.Controls.DetailControls
{
    /// <summary>The balloon of a PDF attachment.</summary>
    public class ControlBalloonPdfAttachmentDetail : ControlBalloonAttachmentDetail
    {
        public ControlBalloonPdfAttachmentDetail(MailAddress sender)
            : base(sender)
        {
        }

        /// <summary>Whether the attachment is a PDF document (by its type, else its name).</summary>
        public static bool IsPdf(Attachment attachment)
        {
            return string.Equals(attachment.ContentType, "application/pdf", StringComparison.OrdinalIgnoreCase)
                || (attachment.FileName ?? string.Empty).EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
        }
    }
}
