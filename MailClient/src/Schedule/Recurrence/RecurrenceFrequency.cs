namespace MailClient.Schedule.Recurrence
{
    /// <summary>How often a series repeats (FREQ); None for an item that does not repeat.</summary>
    public enum RecurrenceFrequency
    {
        None,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
