/*
 * An account that also exposes its configuration as a MailAccountConfiguration.
 */
using MailClient.Accounts.Mail;

namespace MailClient.Accounts
{
    public interface IMailAccount : IAccount
    {
        MailAccountConfiguration MailConfiguration { get; }
    }
}
