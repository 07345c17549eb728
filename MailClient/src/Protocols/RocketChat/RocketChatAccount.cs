/*
 * A Rocket.Chat account that passes its manager and configuration straight to Account.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.RocketChat
{
    public class RocketChatAccount : Account
    {
        public RocketChatAccount(AccountManager manager, RocketChatAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
