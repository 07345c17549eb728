using MailClient.Accounts.Mail;

namespace MailClient.Accounts
{
    /// <summary>The local account: mail kept only in the data folder, sent through the SMTP server its settings name.</summary>
    public partial class DataFileAccount : MailAccount
    {
        public DataFileAccount(AccountManager manager, DataFileAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
