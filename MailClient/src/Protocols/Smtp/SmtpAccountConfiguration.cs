/*
 * Settings of an SMTP email account, with a host that starts empty, and a factory that builds an
 * SmtpAccount bound to this configuration.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Smtp
{
    public class SmtpAccountConfiguration : MailAccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        public override string ProtocolName => "SMTP";

        public override AccountType AccountType => AccountType.EMail;

        protected internal override IAccount CreateAccount(AccountManager manager) => new SmtpAccount(manager, this);
    }
}
