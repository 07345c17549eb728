using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Mail;
using MailClient.Accounts.Mail;

namespace MailClient.UI.Controls.Compose
{
    /// <summary>
    /// The composer's From field: a list of the mail accounts with their addresses, the one the
    /// message is sent from selected.
    /// </summary>
    public class ControlSenderSelector : ComboBox
    {
        /// <summary>One entry of the list: an account and the address it sends from.</summary>
        public class SenderEntry
        {
            public SenderEntry(MailAccount account, MailAddress sender)
            {
                Account = account;
                Sender = sender;
            }

            public MailAccount Account { get; }

            public MailAddress Sender { get; }

            public override string ToString()
            {
                if (string.IsNullOrEmpty(Sender.Address))
                    return Account.Configuration.AccountName;
                return string.IsNullOrEmpty(Sender.Name) ? Sender.Address : Sender.Name + " <" + Sender.Address + ">";
            }
        }

        public ControlSenderSelector()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>Lists the mail accounts with their addresses, and selects account's entry (else the first).</summary>
        public void LoadAccounts(MailAccount account)
        {
            Items.Clear();
            foreach (MailAccount mailAccount in Program.AccountManager.Accounts.OfType<MailAccount>())
                Items.Add(new SenderEntry(mailAccount, mailAccount.MailConfiguration.EmailAddress ?? new MailAddress()));

            SelectedItem = Items.Cast<SenderEntry>().FirstOrDefault(e => ReferenceEquals(e.Account, account)) ?? Items.Cast<SenderEntry>().FirstOrDefault();
        }

        /// <summary>The selected entry; null when there is no mail account.</summary>
        public SenderEntry SelectedMailAddress => SelectedItem as SenderEntry;

        public MailAccount SelectedAccount => SelectedMailAddress?.Account;
    }
}
