/*
 * Chat account type that adds nothing to Account; the base class holds its configuration.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.IceWarp.Chat
{
    public class IceWarpChatAccount : Account
    {
        public IceWarpChatAccount(AccountManager manager, IceWarpChatAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
