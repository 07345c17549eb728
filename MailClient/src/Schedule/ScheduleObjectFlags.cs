using System;

namespace MailClient.Schedule
{
    [Flags]
    public enum ScheduleObjectFlags
    {
        None = 0,
        /// <summary>The item takes part in scheduling (it has an organizer and attendees to invite).</summary>
        ScheduleObject = 1
    }
}
