/*
 * Fills an attachment balloon: the caption becomes the attachment's display name and the text its
 * size, followed on a new line by the sender when one was given.
 */
using MailClient.Mail;
using MailClient.Utils;

namespace MailClient.UI.Controls.DetailControls
{
    /// <summary>The balloon of an attachment: its name, its size, and who sent it.</summary>
    public class ControlBalloonAttachmentDetail : ControlBalloonTextDetail
    {
        private readonly MailAddress sender;

        public ControlBalloonAttachmentDetail(MailAddress sender)
        {
            this.sender = sender;
        }

        public override void SetValue(object value)
        {
            base.SetValue(value);
            var attachment = value as Attachment;
            Caption = attachment?.DisplayName ?? string.Empty;
            // A value that isn't an Attachment blanks both the caption and the text.
            Text = attachment == null ? string.Empty : BaseTextHelpers.SizeToString(attachment.Size, false) + (sender == null ? string.Empty : "\n" + sender.ToDisplayString());
        }
    }
}
