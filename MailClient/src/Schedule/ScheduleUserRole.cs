namespace MailClient.Schedule
{
    /// <summary>The user's part in an item: none known, its organizer or one of its attendees.</summary>
    public enum ScheduleUserRole
    {
        None,
        Organizer,
        Attendee
    }
}
