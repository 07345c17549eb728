using System.Linq;
using System.Windows.Forms;
using MailClient.IM;
using MailClient.UI.Controls.Chat;

namespace MailClient.UI.Forms
{
    /// <summary>The main window's chat view: a chat shown in place of the conversation list and the reading pane.</summary>
    public partial class formMain
    {
        private ControlChat chatView;

        /// <summary>The chat view (made the first time it is asked for).</summary>
        internal ControlChat ChatView
        {
            get
            {
                if (chatView == null)
                {
                    chatView = new ControlChat { Dock = DockStyle.Fill, Visible = false };
                    Controls.Add(chatView);
                    chatView.BringToFront();
                }

                return chatView;
            }
        }

        /// <summary>Shows the chat view on the conversation (IMManager.ChatStarted), the keyboard in its composer.</summary>
        public void ShowChatView(ChatProperties properties, IMessageHistoryProvider historyProvider)
        {
            messageDetail.Visible = conversations.Visible = false;
            ChatView.Visible = true;
            ChatView.SetChannel(properties, historyProvider);
            ChatView.ActivateTextMessageControl();
        }

        /// <summary>/mainchat: the chat view on the first conversation of the first chat account (empty without one).</summary>
        public void ShowChatView()
        {
            var account = Program.AccountManager.LocalIMAccounts.FirstOrDefault();
            var channel = account?.GetHomeSet(MailClient.Storage.Application.ItemType.Contact).FirstOrDefault()?.ContactItems.FirstOrDefault();
            if (channel != null)
                IMManager.Instance.StartChat(this, account, channel);
            else
            {
                messageDetail.Visible = conversations.Visible = false;
                ChatView.Visible = true;
            }
        }
    }
}
