/*
 * Settings named Turkcell with account type None, and no CreateAccount override.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.TurkCell
{
    public class TurkCellAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Turkcell";

        public override AccountType AccountType => AccountType.None;
    }
}
