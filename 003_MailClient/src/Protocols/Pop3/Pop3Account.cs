using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Pop3
{
    public class Pop3Account : Account, IMailAccount
    {
        public Pop3Account(AccountManager manager, Pop3AccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public Pop3AccountConfiguration POP3Configuration => (Pop3AccountConfiguration)Configuration;

        public MailAccountConfiguration MailConfiguration => POP3Configuration;
    }
}
