using MailClient.Accounts;

namespace MailClient.Protocols.Gdata
{
    public class GdataCalendarAccountConfiguration : AccountConfiguration
    {
        public override string ProtocolName => "Google Calendar";

        public override AccountType AccountType => AccountType.Calendar;

        /// <summary>Events get Google Meet meetings.</summary>
        public bool OnlineMeetingEnabled { get; set; }

        /// <summary>Event descriptions are kept as plain text (escaped), not HTML.</summary>
        public bool DisableHTMLSupportForEvents { get; set; }

        protected internal override IAccount CreateAccount(AccountManager manager) => new GdataCalendarAccount(manager, this);
    }
}
