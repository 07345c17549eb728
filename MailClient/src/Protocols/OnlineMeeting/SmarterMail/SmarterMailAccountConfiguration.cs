/*
 * SmarterMail online meeting settings that add the server address, and every assignment to it
 * raises a property-change notification without checking whether the value changed.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.SmarterMail
{
    public class SmarterMailAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        private string serverRoot;

        public override string ProtocolName => "SmarterMail Online Meeting";

        /// <summary>The address of the SmarterMail server.</summary>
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
