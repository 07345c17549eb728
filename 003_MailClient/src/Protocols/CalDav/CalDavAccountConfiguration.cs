using MailClient.Accounts;

namespace MailClient.Protocols.CalDav
{
    public class CalDavAccountConfiguration : AccountConfiguration
    {
        public string Host { get; set; } = string.Empty;

        /// <summary>The meetings the server makes, as it told when the account was set up.</summary>
        public CalDavAccount.OnlineMeetingProviderType OnlineMeetingProvider { get; set; }

        /// <summary>Events get the server's meetings.</summary>
        public bool OnlineMeetingEnabled { get; set; }

        public override string ProtocolName => "CalDAV";

        public override AccountType AccountType => AccountType.Calendar;

        protected internal override IAccount CreateAccount(AccountManager manager) => new CalDavAccount(manager, this);
    }
}
