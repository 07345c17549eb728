using MailClient.Contact;
using MailClient.UI.Controls.DetailControls;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>The balloon of a channel member (the value, an IContact): the name and the chat address.</summary>
    public class ControlBalloonDetailMember : ControlBalloonTextDetail
    {
        public override void SetValue(object value)
        {
            base.SetValue(value);
            if (value is IContact member)
            {
                Caption = member.Caption;
                Text = member.PrimaryIM?.Uin ?? string.Empty;
            }
        }
    }
}
