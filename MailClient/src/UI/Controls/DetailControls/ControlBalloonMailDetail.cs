/*
 * Shows an attached mail in a balloon: the caption is its display name and the text its size, and
 * a value that isn't an Attachment leaves both empty.
 */
using MailClient.Mail;

namespace MailClient.UI.Controls.DetailControls
{
    /// <summary>The balloon of an attached mail: its name and size.</summary>
    public class ControlBalloonMailDetail : ControlBalloonTextDetail
    {
        public override void SetValue(object value)
        {
            base.SetValue(value);
            var attachment = value as Attachment;
            Caption = attachment?.DisplayName ?? string.Empty;
            Text = attachment == null ? string.Empty : MailClient.Utils.BaseTextHelpers.SizeToString(attachment.Size, false);
        }
    }
}
