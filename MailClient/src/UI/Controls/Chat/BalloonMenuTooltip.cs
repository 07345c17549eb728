using MailClient.UI.Controls.DetailControls;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>The balloon of a chat message's menu button: its text (the value).</summary>
    public class BalloonMenuTooltip : ControlBalloonTextDetail
    {
        public override void SetValue(object value)
        {
            base.SetValue(value);
            Text = value as string ?? string.Empty;
        }
    }
}
