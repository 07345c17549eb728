namespace MailClient.Schedule
{
    /// <summary>The STATUS of an event or a task (RFC 5545).</summary>
    public enum ScheduleStatus
    {
        /// <summary>No status given.</summary>
        Active,
        Tentative,
        Confirmed,
        Cancelled,
        NeedsAction,
        InProgress,
        Completed
    }
}
