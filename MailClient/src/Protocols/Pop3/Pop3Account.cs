/*
 * A POP3 mail account, where POP3Configuration casts the base Configuration back to the POP3
 * settings it was constructed with.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Pop3
{
    public class Pop3Account : MailAccount
    {
        public Pop3Account(AccountManager manager, Pop3AccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public Pop3AccountConfiguration POP3Configuration => (Pop3AccountConfiguration)Configuration;
    }
}
