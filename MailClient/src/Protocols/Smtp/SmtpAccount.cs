/*
 * An SMTP mail account, where SMTPConfiguration casts the base Configuration back to the SMTP
 * settings it was constructed with.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Smtp
{
    public class SmtpAccount : MailAccount
    {
        public SmtpAccount(AccountManager manager, SmtpAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public SmtpAccountConfiguration SMTPConfiguration => (SmtpAccountConfiguration)Configuration;
    }
}
