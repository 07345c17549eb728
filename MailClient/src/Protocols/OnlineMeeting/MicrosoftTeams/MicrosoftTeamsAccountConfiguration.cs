/*
 * Microsoft Teams online meeting settings that add the provider used for the account's meetings,
 * which starts as Teams and reports each change through OnPropertyChanged.
 */
using MailClient.Accounts.OnlineMeeting;
using MailClient.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

namespace MailClient.Protocols.OnlineMeeting.MicrosoftTeams
{
    public class MicrosoftTeamsAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        private OnlineMeetingProvider defaultProvider = OnlineMeetingProvider.Teams;

        public override string ProtocolName => "Microsoft Teams";

        /// <summary>The service the account's meetings are made with.</summary>
        public OnlineMeetingProvider DefaultProvider
        {
            get => defaultProvider;
            set
            {
                defaultProvider = value;
                // This fires even when the same provider is assigned again, because the setter
                // does not compare the old and new values.
                OnPropertyChanged(nameof(DefaultProvider));
            }
        }
    }
}
