/*
 * An Offline Address Book account that passes its manager and configuration straight to Account.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.OfflineAddressBook
{
    public class OabAccount : Account
    {
        public OabAccount(AccountManager manager, OabAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
