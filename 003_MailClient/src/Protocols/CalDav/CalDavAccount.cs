using MailClient.Accounts;

namespace MailClient.Protocols.CalDav
{
    public class CalDavAccount : Account
    {
        public CalDavAccount(AccountManager manager, CalDavAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
