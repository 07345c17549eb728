using System.Windows.Forms;
using MailClient.Emoji;
using MailClient.IM;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.DetailControls;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// The balloon picking an emoji to react with to a message (the value): the standard emoji; the
    /// one clicked is added (or taken away when it is the user's already) and the balloon closes.
    /// </summary>
    public class BalloonEmoji : ControlBalloonTextDetail
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, MaximumSize = new System.Drawing.Size(320, 0) };

        public BalloonEmoji(IMessageReactionTarget chat, CustomEmojiList customEmoji, double? maxEmojiVersion, BalloonManager balloonManager)
        {
            foreach (var emoji in EmojiList.All)
            {
                var button = new Button { Text = emoji.Characters, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlatStyle = FlatStyle.Flat };
                button.Click += async (sender, e) =>
                {
                    balloonManager.ForceHideBalloon();
                    if (Value is IIMMessage message)
                    {
                        await chat.AddMessageReaction(message, emoji.Characters);
                    }
                };
                panel.Controls.Add(button);
            }

            // Laid out in rows (the balloon is as large as its content).
            panel.MinimumSize = panel.GetPreferredSize(panel.MaximumSize);
            Controls.Add(panel);
            panel.BringToFront();
        }
    }
}
