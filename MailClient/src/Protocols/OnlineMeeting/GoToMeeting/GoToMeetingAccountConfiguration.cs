/*
 * Online meeting settings that add only the protocol name to the base class.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.GoToMeeting
{
    public class GoToMeetingAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        public override string ProtocolName => "GoToMeeting";
    }
}
