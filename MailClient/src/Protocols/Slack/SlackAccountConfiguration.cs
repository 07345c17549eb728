/*
 * Settings of a Slack chat account that add only the name and type, plus a factory that builds a
 * SlackAccount from itself.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Slack
{
    public class SlackAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Slack";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new SlackAccount(manager, this);
    }
}
