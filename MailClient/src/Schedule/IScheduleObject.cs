using System;
using System.Collections.Generic;
using MailClient.Attachments;
using MailClient.Schedule.Recurrence;

namespace MailClient.Schedule
{
    /// <summary>
    /// An event or a task: its times (each in its time zone), texts, people, reminder and
    /// repeat rule.
    /// </summary>
    public interface IScheduleObject : IAttachmentsItem
    {
        /// <summary>Names the item in its calendar (UID).</summary>
        string Uid { get; }

        string Summary { get; set; }

        string Description { get; set; }

        string Location { get; set; }

        /// <summary>The start in StartTimeZone; MinValue for none.</summary>
        DateTime Start { get; set; }

        TimeZoneInfo StartTimeZone { get; set; }

        /// <summary>The end (a task's due time) in EndTimeZone; MinValue for none.</summary>
        DateTime End { get; set; }

        TimeZoneInfo EndTimeZone { get; set; }

        DateTime StartUTC { get; }

        DateTime EndUTC { get; }

        ScheduleStatus Status { get; set; }

        ScheduleClass Class { get; set; }

        ScheduleTransparency Transparency { get; set; }

        ICollection<string> CategoryNames { get; }

        ICollection<MailClient.Schedule.Attendee.Attendee> Attendees { get; }

        string OrganizerDisplayName { get; set; }

        Uri OrganizerAddress { get; set; }

        Uri OrganizerSentBy { get; set; }

        /// <summary>How long before the start the reminder comes; negative for no reminder.</summary>
        TimeSpan ReminderAdvance { get; set; }

        /// <summary>When the reminder comes (UTC), for a reminder at a fixed time; MaxValue for none.</summary>
        DateTime ReminderDateTimeUTC { get; set; }

        RecurrenceRule Recurrence { get; }

        RecurringItemType Type { get; }

        ScheduleObjectFlags Flags { get; set; }

        /// <summary>The time its reminder falls due (UTC), snoozes counted; null when none is waiting.</summary>
        DateTime? ReminderDueUTC { get; }

        /// <summary>Its reminder is snoozed: it comes back at ReminderDueUTC.</summary>
        bool IsReminderSnoozed { get; }

        /// <summary>Puts its waiting reminder away.</summary>
        void DismissReminder();

        /// <summary>Puts its reminder away until the time (UTC), when it comes back.</summary>
        void SnoozeReminder(DateTime untilUtc);

        void BeginUpdate();

        void EndUpdate();
    }
}
