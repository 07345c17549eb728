using MailClient.Accounts;
using MailClient.Contact;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The one window that lists the chat contacts asking to be authorized, each with its account.
    /// </summary>
    public partial class FormIMContactSubscription : BorderlessBaseForm
    {
        private static FormIMContactSubscription instance;

        private FormIMContactSubscription()
        {
            InitializeComponent();
        }

        /// <summary>The window; a new one once the last was closed.</summary>
        public static FormIMContactSubscription Instance => instance == null || instance.IsDisposed ? instance = new FormIMContactSubscription() : instance;

        public void AddContactAndShow(IAccount account, ContactIM contactIM)
        {
            listContacts.Items.Add(contactIM.Uin + " (" + account.Configuration.AccountName + ")");
            Show();
            Activate();
        }
    }
}
