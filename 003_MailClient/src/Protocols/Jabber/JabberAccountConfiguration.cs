using MailClient.Accounts;

namespace MailClient.Protocols.Jabber
{
    public class JabberAccountConfiguration : AccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        public override string ProtocolName => "XMPP";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new JabberAccount(manager, this);
    }
}
