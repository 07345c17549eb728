using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Imap
{
    public class ImapAccountConfiguration : MailAccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        public override string ProtocolName => "IMAP";

        public override AccountType AccountType => AccountType.EMail;

        protected internal override IAccount CreateAccount(AccountManager manager) => new ImapAccount(manager, this);
    }
}
