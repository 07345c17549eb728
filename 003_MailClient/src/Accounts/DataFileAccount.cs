using MailClient.Accounts.Mail;

namespace MailClient.Accounts
{
    public class DataFileAccount : Account, IMailAccount
    {
        public DataFileAccount(AccountManager manager, DataFileAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public MailAccountConfiguration MailConfiguration => (MailAccountConfiguration)Configuration;
    }
}
