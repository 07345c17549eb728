/*
 * Settings of a team chat account: its server, login and enabled state, with CreateAccount making
 * the matching chat account. The parameterless constructor keeps the defaults; the other fills
 * them from its arguments.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.IceWarp.Chat
{
    public class IceWarpChatAccountConfiguration : AccountConfiguration
    {
        public IceWarpChatAccountConfiguration()
        {
        }

        public IceWarpChatAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials, bool enabled)
        {
            AccountName = accountName;
            Server = server;
            // Null credentials become an empty configuration rather than staying null.
            Credentials = credentials ?? new CredentialsConfiguration();
            Enabled = enabled;
        }

        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "IceWarp TeamChat";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new IceWarpChatAccount(manager, this);
    }
}
