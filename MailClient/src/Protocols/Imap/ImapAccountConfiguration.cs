using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Imap
{
    public class ImapAccountConfiguration : MailAccountConfiguration, IAccountConfigurationWithOAuth
    {
        public string Host { get; set; } = string.Empty;

        /// <summary>
        /// The OAuth provider the account signs in with; null for a password.
        /// </summary>
        public string ProviderName { get; set; }

        public override string ProtocolName => "IMAP";

        public override AccountType AccountType => AccountType.EMail;

        protected internal override IAccount CreateAccount(AccountManager manager) => new ImapAccount(manager, this);
    }
}
