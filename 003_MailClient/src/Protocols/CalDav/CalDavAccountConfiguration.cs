using MailClient.Accounts;

namespace MailClient.Protocols.CalDav
{
    public class CalDavAccountConfiguration : AccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        public override string ProtocolName => "CalDAV";

        public override AccountType AccountType => AccountType.Calendar;

        protected internal override IAccount CreateAccount(AccountManager manager) => new CalDavAccount(manager, this);
    }
}
