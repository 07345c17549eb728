/*
 * Settings of a POP3 email account, with a host that starts empty, and a factory that builds a
 * Pop3Account bound to this configuration.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Pop3
{
    public class Pop3AccountConfiguration : MailAccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        public override string ProtocolName => "POP3";

        public override AccountType AccountType => AccountType.EMail;

        protected internal override IAccount CreateAccount(AccountManager manager) => new Pop3Account(manager, this);
    }
}
