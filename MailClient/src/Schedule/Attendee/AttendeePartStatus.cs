namespace MailClient.Schedule.Attendee
{
    /// <summary>An attendee's answer: accepted, declined, tentative, none yet...</summary>
    public struct AttendeePartStatus
    {
        public AttendeePartStatus(StandardAttendeePartStatus partStatus)
        {
            PartStatus = partStatus;
        }

        public StandardAttendeePartStatus PartStatus { get; }
    }
}
