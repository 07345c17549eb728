/*
 * Online meeting settings that add only a protocol name to the base.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.Webex
{
    public class WebexAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        public override string ProtocolName => "Webex";
    }
}
