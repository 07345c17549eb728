using MailClient.Accounts;

namespace MailClient.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "SmarterMail Online Meeting";

        public override AccountType AccountType => AccountType.None;
    }
}
