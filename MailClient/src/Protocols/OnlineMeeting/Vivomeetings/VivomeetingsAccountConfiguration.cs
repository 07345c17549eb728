/*
 * Online meeting settings that add only the protocol name to the base class.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.Vivomeetings
{
    public class VivomeetingsAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        public override string ProtocolName => "Vivomeetings";
    }
}
