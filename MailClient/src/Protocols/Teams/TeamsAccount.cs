/*
 * A Microsoft Teams account that passes its manager and configuration straight to Account.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.Teams
{
    public class TeamsAccount : Account
    {
        public TeamsAccount(AccountManager manager, TeamsAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
