using System.Collections.Generic;

namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>
    /// The online meeting services that are no account of their own: one provider per service
    /// configuration, by its configuration UID. The program has none of these services yet.
    /// </summary>
    public class OnlineMeetingManager
    {
        private readonly Dictionary<string, IOnlineMeetingProvider> providers = new Dictionary<string, IOnlineMeetingProvider>();

        /// <summary>The service's provider; null when the configuration is no meeting service of the manager.</summary>
        public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
        {
            lock (providers)
                return providers.TryGetValue(configurationUid, out var provider) ? provider : null;
        }
    }
}
