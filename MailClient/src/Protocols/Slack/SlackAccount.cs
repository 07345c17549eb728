/*
 * A Slack account that passes its manager and configuration straight to Account.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Slack
{
    public class SlackAccount : Account
    {
        public SlackAccount(AccountManager manager, SlackAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
