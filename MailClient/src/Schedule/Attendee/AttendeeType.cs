namespace MailClient.Schedule.Attendee
{
    /// <summary>What an attendee is: a person, a group, a room...</summary>
    public struct AttendeeType
    {
        public AttendeeType(StandardAttendeeType type)
        {
            Type = type;
        }

        public StandardAttendeeType Type { get; }
    }
}
