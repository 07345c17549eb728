using System.Collections.Generic;
using System.Windows.Forms;
using MailClient.IM;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.DetailControls;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>
    /// The balloon offering an account's fixed set of reactions for a message (the value): the one
    /// clicked is added (or taken away when it is the user's already) and the balloon closes.
    /// </summary>
    public class BaloonReactions : ControlBalloonTextDetail
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true };

        public BaloonReactions(IMessageReactionTarget chat, BalloonManager balloonManager, IEnumerable<string> reactions)
        {
            foreach (var reaction in reactions)
            {
                var button = new Button { Text = reaction, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlatStyle = FlatStyle.Flat };
                button.Click += async (sender, e) =>
                {
                    balloonManager.ForceHideBalloon();
                    if (Value is IIMMessage message)
                    {
                        await chat.AddMessageReaction(message, reaction);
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
