/*
 * Mail account over IMAP; IMAPConfiguration casts the base configuration, which the constructor
 * guarantees is an ImapAccountConfiguration.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Imap
{
    public class ImapAccount : MailAccount
    {
        public ImapAccount(AccountManager manager, ImapAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public ImapAccountConfiguration IMAPConfiguration => (ImapAccountConfiguration)Configuration;
    }
}
