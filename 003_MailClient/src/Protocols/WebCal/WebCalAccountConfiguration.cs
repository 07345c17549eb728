using MailClient.Accounts;

namespace MailClient.Protocols.WebCal
{
    public class WebCalAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "WebCal";

        public override AccountType AccountType => AccountType.Calendar;
    }
}
