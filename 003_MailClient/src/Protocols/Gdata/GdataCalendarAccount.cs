using MailClient.Accounts;

namespace MailClient.Protocols.Gdata
{
    public class GdataCalendarAccount : Account
    {
        public GdataCalendarAccount(AccountManager manager, GdataCalendarAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
