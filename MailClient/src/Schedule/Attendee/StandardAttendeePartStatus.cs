namespace MailClient.Schedule.Attendee
{
    /// <summary>The participation statuses of RFC 5545 (PARTSTAT).</summary>
    public enum StandardAttendeePartStatus
    {
        NeedsAction,
        Accepted,
        Declined,
        Tentative,
        Delegated,
        Completed,
        InProcess
    }
}
