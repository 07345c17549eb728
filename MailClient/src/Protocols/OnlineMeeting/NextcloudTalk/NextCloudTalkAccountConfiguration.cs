/*
 * Nextcloud Talk online meeting settings that add the server address, and every assignment to it
 * raises a property-change notification without checking whether the value changed.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.NextcloudTalk
{
    public class NextCloudTalkAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        private string serverRoot;

        public override string ProtocolName => "Nextcloud Talk";

        /// <summary>The address of the Nextcloud server.</summary>
        public string ServerRoot
        {
            get => serverRoot;
            set
            {
                serverRoot = value;
                OnPropertyChanged(nameof(ServerRoot));
            }
        }
    }
}
