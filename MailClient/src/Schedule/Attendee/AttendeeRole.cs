namespace MailClient.Schedule.Attendee
{
    /// <summary>An attendee's part in the meeting: chair, required, optional...</summary>
    public struct AttendeeRole
    {
        public AttendeeRole(StandardAttendeeRole role)
        {
            Role = role;
        }

        public StandardAttendeeRole Role { get; }
    }
}
