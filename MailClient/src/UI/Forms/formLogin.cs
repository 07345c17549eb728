/*
 * Prompts for an account's credentials. The constructor puts the account name in the heading and
 * shows the server's message only when one is given. The properties read and write the input
 * controls directly, so values set before showing are prefilled. ShowDialog turns the dialog
 * result into a UIResult.
 */
using System.Windows.Forms;
using MailClient.Accounts;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Asks for the user name and password of an account, with what its server said.
    /// </summary>
    public partial class formLogin : BorderlessBaseForm
    {
        public formLogin(string accountName, string serverMessage)
        {
            InitializeComponent();
            labelDescription.Text = string.Format(Resources.UI.Forms.EnterLoginInformationFor, accountName);
            // The message label starts hidden, so a null or empty message leaves it unseen.
            if (!string.IsNullOrEmpty(serverMessage))
            {
                labelServerMessage.Text = serverMessage;
                labelServerMessage.Visible = true;
            }
        }

        public string UserName
        {
            get => textUserName.Text;
            set => textUserName.Text = value;
        }

        public string Password
        {
            get => textPassword.Text;
            set => textPassword.Text = value;
        }

        public bool SavePassword
        {
            get => checkSavePassword.Checked;
            set => checkSavePassword.Checked = value;
        }

        /// <summary>Success with OK, else Cancel.</summary>
        public new UIResult ShowDialog(IWin32Window owner)
        {
            // Only OK, from the OK button or Enter, gives Success. Any other result, such as Esc
            // or closing the window, becomes Cancel.
            return base.ShowDialog(owner) == DialogResult.OK ? UIResult.Success : UIResult.Cancel;
        }
    }
}
