namespace MailClient.Schedule
{
    /// <summary>An event of a calendar.</summary>
    public interface IEvent : IScheduleObject
    {
        /// <summary>It has an online meeting (a CONFERENCE link).</summary>
        bool IsOnlineMeeting { get; }

        /// <summary>The online meeting's link; null for none.</summary>
        string OnlineMeetingUrl { get; set; }

        /// <summary>It takes whole days: its times are kept without a time zone.</summary>
        bool IsAllDay();
    }
}
