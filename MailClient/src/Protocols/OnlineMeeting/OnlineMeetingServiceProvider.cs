/*
 * Adapts one online meeting configuration to IOnlineMeetingProvider for the meeting manager.
 * Display names come from the configuration's protocol name. Whether the provider is enabled lives
 * only in the manager's list of provider configurations, so that shared list is read and changed
 * directly.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting
{
    /// <summary>
    /// The provider of a meeting service the meeting manager keeps: it is in use while its
    /// configuration is in the manager's list.
    /// </summary>
    public class OnlineMeetingServiceProvider : IOnlineMeetingProvider
    {
        private readonly OnlineMeetingManager manager;

        public OnlineMeetingServiceProvider(OnlineMeetingManager manager, IOnlineMeetingAccountConfiguration configuration)
        {
            this.manager = manager;
            Configuration = configuration;
        }

        public IOnlineMeetingAccountConfiguration Configuration { get; }

        public string OnlineMeetingProviderName => Configuration.ProtocolName;

        /// <summary>
        /// The username is appended in parentheses when set, so Webex with username abc gives
        /// "Webex (abc)", and a null or empty username gives just "Webex".
        /// </summary>
        public string OnlineMeetingProviderNameWithUsername => string.IsNullOrEmpty(Configuration.Credentials.Username)
            ? OnlineMeetingProviderName
            : OnlineMeetingProviderName + " (" + Configuration.Credentials.Username + ")";

        public bool SupportsOnlineMeeting => true;

        public bool OnlineMeetingEnabled
        {
            get => manager.OnlineMeetingProvidersConfigurations.Contains(Configuration);
            set
            {
                // Adding only when absent keeps the configuration from entering the list twice;
                // setting false calls Remove whether or not it is present.
                if (value && !OnlineMeetingEnabled)
                    manager.OnlineMeetingProvidersConfigurations.Add(Configuration);
                else if (!value)
                    manager.OnlineMeetingProvidersConfigurations.Remove(Configuration);
            }
        }
    }
}
