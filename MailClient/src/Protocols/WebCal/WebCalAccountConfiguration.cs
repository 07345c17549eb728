using MailClient.Accounts;

namespace MailClient.Protocols.WebCal
{
    /// <summary>A subscription to the calendar (an .ics file) at a URL.</summary>
    public class WebCalAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "WebCal";

        public override AccountType AccountType => AccountType.Calendar;

        /// <summary>The calendar's address, as read (http: or https:).</summary>
        public string Url { get; set; } = string.Empty;

        protected internal override IAccount CreateAccount(AccountManager manager) => new WebCalAccount(manager, this);
    }
}
