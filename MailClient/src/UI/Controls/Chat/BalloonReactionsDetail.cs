using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.IM;
using MailClient.UI.Controls.DetailControls;

namespace MailClient.UI.Controls.Chat
{
    /// <summary>The balloon of a reaction on a message: the reaction and who gave it.</summary>
    public class BalloonReactionsDetail : ControlBalloonTextDetail
    {
        public BalloonReactionsDetail(Control chat)
        {
        }

        /// <summary>The value is the account, the message and the reaction's name.</summary>
        public override void SetValue(object value)
        {
            base.SetValue(value);
            if (value is (IIMAccount account, IIMMessage message, string reactionName))
            {
                Caption = reactionName;
                Text = string.Join(", ", message.Reactions.Where(r => r.Name == reactionName).Select(r => r.UserUin == account.UserUin ? account.UserUin : r.UserUin));
            }
        }
    }
}
