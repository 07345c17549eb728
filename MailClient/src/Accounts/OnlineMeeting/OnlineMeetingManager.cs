/*
 * Keeps the online meeting service configurations in one observable list, mirrors each as a
 * provider keyed by its configuration UID, and persists the list as indented JSON. The constructor
 * loads the file, builds a provider for each loaded configuration, and only then subscribes to the
 * list, so the initial load neither saves nor builds providers twice. After that, every insert,
 * replace, remove or clear updates the providers and rewrites the whole file, and any property
 * change of a listed configuration rewrites it too. Reads and writes of the provider map take a
 * lock on it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using MailClient.Collections;
using MailClient.Protocols.OnlineMeeting;
using MailClient.Protocols.OnlineMeeting.GoToMeeting;
using MailClient.Protocols.OnlineMeeting.Meetn;
using MailClient.Protocols.OnlineMeeting.MicrosoftTeams;
using MailClient.Protocols.OnlineMeeting.NextcloudTalk;
using MailClient.Protocols.OnlineMeeting.SmarterMail;
using MailClient.Protocols.OnlineMeeting.Vivomeetings;
using MailClient.Protocols.OnlineMeeting.Webex;
using MailClient.Protocols.OnlineMeeting.Zoom;

namespace MailClient.Accounts.OnlineMeeting
{
    /// <summary>
    /// The online meeting services that are no account of their own: one provider per service
    /// configuration, by its configuration UID. The configurations are kept in
    /// onlinemeetings.json in the data folder, saved at each change.
    /// </summary>
    public class OnlineMeetingManager
    {
        public const string FileName = "onlinemeetings.json";

        private readonly Dictionary<string, IOnlineMeetingProvider> providers = new Dictionary<string, IOnlineMeetingProvider>();
        private readonly string fileName;

        public OnlineMeetingManager(string dataLocation)
        {
            fileName = Path.Combine(dataLocation, FileName);
            // With no file the list starts empty; otherwise the file is read as one JSON array of
            // configurations.
            if (File.Exists(fileName))
                foreach (var configuration in JsonSerializer.Deserialize<List<IOnlineMeetingAccountConfiguration>>(File.ReadAllText(fileName)))
                    OnlineMeetingProvidersConfigurations.Add(configuration);
            foreach (var configuration in OnlineMeetingProvidersConfigurations)
                Added(configuration);
            // Old items are handled before new ones, so replacing an item with one of the same UID
            // ends with the new provider in place.
            OnlineMeetingProvidersConfigurations.CollectionChanged += (sender, e) =>
            {
                // Null when the change has no items of that kind: an insert has no old items, a
                // removal no new ones.
                foreach (var configuration in e.OldItems ?? new List<IOnlineMeetingAccountConfiguration>())
                    Removed(configuration);
                foreach (var configuration in e.NewItems ?? new List<IOnlineMeetingAccountConfiguration>())
                    Added(configuration);
                // Saving happens inside the list change, so a failing write throws to whoever
                // changed the list.
                Save();
            };
        }

        /// <summary>The meeting services in use.</summary>
        public BindableList<IOnlineMeetingAccountConfiguration> OnlineMeetingProvidersConfigurations { get; } = new BindableList<IOnlineMeetingAccountConfiguration>();

        /// <summary>The service's provider; null when the configuration is no meeting service of the manager.</summary>
        public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
        {
            lock (providers)
                return providers.TryGetValue(configurationUid, out var provider) ? provider : null;
        }

        /// <summary>New, unsigned configurations of each meeting service one can add, named after it.</summary>
        public IEnumerable<IOnlineMeetingAccountConfiguration> GetNewConfigurations()
        {
            // Fresh objects on each call, so each has a new UID; none is listed or has a provider
            // until the caller adds it to the list.
            var configurations = new OnlineMeetingAccountConfiguration[]
            {
                new GoToMeetingAccountConfiguration(), new MeetnAccountConfiguration(), new MicrosoftTeamsAccountConfiguration(),
                new NextCloudTalkAccountConfiguration(), new SmarterMailAccountConfiguration(), new VivomeetingsAccountConfiguration(),
                new WebexAccountConfiguration(), new ZoomAccountConfiguration()
            };
            foreach (var configuration in configurations)
                configuration.AccountName = configuration.ProtocolName;
            return configurations;
        }

        private void Added(IOnlineMeetingAccountConfiguration configuration)
        {
            lock (providers)
                providers[configuration.ConfigurationUID] = configuration is ZoomAccountConfiguration zoom
                    ? new ZoomOnlineMeetingProvider(this, zoom)
                    : new OnlineMeetingServiceProvider(this, configuration);
            configuration.PropertyChanged += Configuration_PropertyChanged;
        }

        private void Removed(IOnlineMeetingAccountConfiguration configuration)
        {
            configuration.PropertyChanged -= Configuration_PropertyChanged;
            // The provider stays while another listed configuration still has this UID, as when an
            // item is replaced by one with the same UID.
            if (!OnlineMeetingProvidersConfigurations.Any(c => c.ConfigurationUID == configuration.ConfigurationUID))
                lock (providers)
                    providers.Remove(configuration.ConfigurationUID);
        }

        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Save();
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            // Every save rewrites the whole file from a snapshot of the list.
            File.WriteAllText(fileName, JsonSerializer.Serialize(OnlineMeetingProvidersConfigurations.ToList(), new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
