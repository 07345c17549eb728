/*
 * Settings of a Rocket.Chat chat account, adding only its name and type, and a factory that builds
 * a RocketChatAccount from itself.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.RocketChat
{
    public class RocketChatAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Rocket.Chat";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new RocketChatAccount(manager, this);
    }
}
