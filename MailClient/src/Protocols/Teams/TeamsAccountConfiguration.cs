/*
 * Settings of a Microsoft Teams chat account that add only the name and type, plus a factory that
 * builds a TeamsAccount from itself.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Teams
{
    public class TeamsAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Microsoft Teams";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new TeamsAccount(manager, this);
    }
}
