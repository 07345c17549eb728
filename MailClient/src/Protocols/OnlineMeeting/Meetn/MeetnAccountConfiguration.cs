/*
 * Meetn online meeting settings, adding a room name that announces each change through
 * OnPropertyChanged.
 */
using MailClient.Accounts.OnlineMeeting;

namespace MailClient.Protocols.OnlineMeeting.Meetn
{
    public class MeetnAccountConfiguration : OnlineMeetingAccountConfiguration
    {
        private string roomName;

        public override string ProtocolName => "Meetn";

        /// <summary>The meeting room: the part of its address after meetn.com/.</summary>
        public string RoomName
        {
            get => roomName;
            set
            {
                roomName = value;
                // Raised on every set, even when the value does not change.
                OnPropertyChanged(nameof(RoomName));
            }
        }
    }
}
