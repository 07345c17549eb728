namespace MailClient.Schedule.Attendee
{
    /// <summary>The participation roles of RFC 5545 (ROLE).</summary>
    public enum StandardAttendeeRole
    {
        Chair,
        Required,
        OptionalParticipant,
        NonParticipant
    }
}
