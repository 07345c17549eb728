using MailClient.Accounts;

namespace MailClient.Protocols.IceWarp.Chat
{
    public class IceWarpChatAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "IceWarp TeamChat";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new IceWarpChatAccount(manager, this);
    }
}
