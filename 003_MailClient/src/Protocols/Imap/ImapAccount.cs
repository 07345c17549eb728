using System.Collections.Generic;
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Mail;

namespace MailClient.Protocols.Imap
{
    public class ImapAccount : BindingAccountBase, IMailAccount
    {
        public ImapAccount(AccountManager manager, ImapAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public ImapAccountConfiguration IMAPConfiguration => (ImapAccountConfiguration)Configuration;

        public MailAccountConfiguration MailConfiguration => IMAPConfiguration;

        public override IEnumerable<MailAddress> MailAddresses => new[] { IMAPConfiguration.EmailAddress };
    }
}
