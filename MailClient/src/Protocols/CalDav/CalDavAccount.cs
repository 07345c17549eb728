/*
 * Calendar account whose online-meeting support comes entirely from its configuration. The
 * provider type stored there decides the name shown and whether meetings are supported. The
 * enabled switch is read from the configuration and written back to it, and every set saves all
 * configurations through the manager. The manager is kept for that reason, since the save happens
 * long after construction.
 */
using MailClient.Accounts;
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.CalDav
{
    /// <summary>A CalDAV calendar; a server that makes meetings gives them to its events.</summary>
    public class CalDavAccount : Account, IOnlineMeetingProvider
    {
        public enum OnlineMeetingProviderType
        {
            None,
            IceWarpOnlineMeeting
        }

        private readonly AccountManager manager;

        public CalDavAccount(AccountManager manager, CalDavAccountConfiguration configuration)
            : base(manager, configuration)
        {
            this.manager = manager;
        }

        private CalDavAccountConfiguration CalDavConfiguration => (CalDavAccountConfiguration)Configuration;

        public OnlineMeetingProviderType OnlineMeetingProvider => CalDavConfiguration.OnlineMeetingProvider;

        public string OnlineMeetingProviderName => OnlineMeetingProvider == OnlineMeetingProviderType.IceWarpOnlineMeeting ? "IceWarp Online Meeting" : string.Empty;

        /// <summary>
        /// With no provider the name is empty, so this gives just the login in parentheses, e.g. "
        /// (alice)".
        /// </summary>
        public string OnlineMeetingProviderNameWithUsername => OnlineMeetingProviderName + " (" + Configuration.Credentials.Username + ")";

        public bool SupportsOnlineMeeting => OnlineMeetingProvider != OnlineMeetingProviderType.None;

        public bool OnlineMeetingEnabled
        {
            get => CalDavConfiguration.OnlineMeetingEnabled;
            set
            {
                CalDavConfiguration.OnlineMeetingEnabled = value;
                manager.SaveConfigurations();
            }
        }
    }
}
