namespace MailClient.Schedule.Attendee
{
    /// <summary>Who sends an attendee's scheduling messages (SCHEDULE-AGENT, RFC 6638).</summary>
    public enum ScheduleAgent
    {
        Server,
        Client,
        None
    }
}
