/*
 * Account type that adds nothing to Account; the base class keeps the configuration passed in.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.AirSync
{
    public class AirSyncAccount : Account
    {
        public AirSyncAccount(AccountManager manager, AirSyncAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
