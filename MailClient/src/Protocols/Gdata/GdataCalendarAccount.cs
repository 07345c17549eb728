/*
 * Calendar account that always supports online meetings under a fixed provider name. Only the
 * enabled switch is stored, in the configuration, and each change is saved at once through the
 * manager kept from construction.
 */
using MailClient.Accounts;
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.Gdata
{
    /// <summary>A Google calendar; its events can have Google Meet meetings.</summary>
    public class GdataCalendarAccount : Account, IOnlineMeetingProvider
    {
        private readonly AccountManager manager;

        public GdataCalendarAccount(AccountManager manager, GdataCalendarAccountConfiguration configuration)
            : base(manager, configuration)
        {
            this.manager = manager;
        }

        private GdataCalendarAccountConfiguration CalendarConfiguration => (GdataCalendarAccountConfiguration)Configuration;

        public string OnlineMeetingProviderName => "Google Meet";

        /// <summary>
        /// The provider name followed by the account's login in parentheses, e.g. " (alice)" after
        /// the name.
        /// </summary>
        public string OnlineMeetingProviderNameWithUsername => OnlineMeetingProviderName + " (" + Configuration.Credentials.Username + ")";

        public bool SupportsOnlineMeeting => true;

        public bool OnlineMeetingEnabled
        {
            get => CalendarConfiguration.OnlineMeetingEnabled;
            set
            {
                CalendarConfiguration.OnlineMeetingEnabled = value;
                manager.SaveConfigurations();
            }
        }
    }
}
