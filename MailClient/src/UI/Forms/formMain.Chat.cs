using System.Linq;
using MailClient.Accounts;
using MailClient.Contact;
using MailClient.IM;

namespace MailClient.UI.Forms
{
    /// <summary>What the chat asks of the main window.</summary>
    public partial class formMain
    {
        /// <summary>Shows the chat with the person or channel, of the chat account the contact belongs to (IMManager.StartChat).</summary>
        public void ShowChat(IContact channel)
        {
            var account = Program.AccountManager.LocalIMAccounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == channel.AccountId)
                ?? Program.AccountManager.LocalIMAccounts.FirstOrDefault();
            if (account != null)
                IMManager.Instance.StartChat(this, account, channel);
        }
    }
}
