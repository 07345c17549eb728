namespace MailClient.Schedule.Attendee
{
    /// <summary>The calendar user types of RFC 5545 (CUTYPE).</summary>
    public enum StandardAttendeeType
    {
        Individual,
        Group,
        Resource,
        Room,
        Unknown
    }
}
