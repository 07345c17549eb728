using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.Zoom
{
    public class ZoomAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        public override string ProtocolName => "Zoom";

        /// <summary>The OAuth access token the sign-in gave; null before one.</summary>
        public string AccessToken { get; set; }
    }
}
