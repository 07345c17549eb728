using System;
using System.Collections.Generic;
using System.Globalization;
using MailClient.Attachments;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.TimeZone;
using MailClient.VObject;

namespace MailClient.Schedule
{
    /// <summary>A new task, not kept anywhere yet, built from its parts (an iCalendar VTODO).</summary>
    public class TaskComposer : ScheduleComponent, ITask
    {
        /// <param name="result">The component to fill; a new VTODO when null.</param>
        /// <param name="end">The due time.</param>
        /// <param name="complete">When it was done (UTC); MinValue while it is not.</param>
        /// <param name="vCalendar">The calendar the task comes in; null for none.</param>
        /// <param name="reminders">More reminders, each as an iCalendar trigger (-PT15M, or a UTC time).</param>
        /// <param name="reminderAdvance">A reminder this long before the due time, when positive.</param>
        /// <param name="reminderDateTimeUTC">The reminder's time; MinValue or MaxValue for none.</param>
        public TaskComposer(VComponent result, RecurrenceRule recurrenceRule, DateTime created,
            DateTime start, DateTime startUTC, TimeZoneInfo startTimeZone,
            DateTime end, DateTime endUTC, TimeZoneInfo endTimeZone,
            int progressPercentage, DateTime complete, ScheduleStatus status,
            string summary, string description, string location, VComponent vCalendar, string[] reminders,
            IEnumerable<MailClient.Schedule.Attendee.Attendee> attendees, string organizer, string url,
            ScheduleClass classification, ScheduleTransparency transparency, TimeSpan reminderAdvance,
            DateTime reminderDateTimeUTC, DateTime dateStamp, DateTime lastModified, TimeZoneInfo lastModifiedTimeZone,
            IEnumerable<IAttachment> attachments)
            : base(result ?? new VComponent("VTODO"))
        {
            VCalendar = vCalendar;
            if (recurrenceRule != null)
                Recurrence.CopyFrom(recurrenceRule);
            Created = created;
            StartTimeZone = startTimeZone;
            Start = start;
            EndTimeZone = endTimeZone;
            End = end;
            ProgressPercentage = progressPercentage;
            Complete = complete;
            Status = status;
            Summary = summary;
            Description = description;
            Location = location;
            Attendees.Clear();
            foreach (var attendee in attendees ?? Array.Empty<MailClient.Schedule.Attendee.Attendee>())
                Attendees.Add(attendee);
            OrganizerDisplayName = organizer;
            Url = url;
            Class = classification;
            Transparency = transparency;
            if (reminderDateTimeUTC != DateTime.MinValue && reminderDateTimeUTC != DateTime.MaxValue)
                ReminderDateTimeUTC = reminderDateTimeUTC;
            else if (reminderAdvance > TimeSpan.Zero)
                ReminderAdvance = reminderAdvance;
            foreach (var trigger in reminders ?? Array.Empty<string>())
            {
                var alarm = new VComponent("VALARM");
                alarm.SetValue("ACTION", "DISPLAY");
                alarm.SetValue("DESCRIPTION", Summary);
                var property = new VProperty("TRIGGER", null) { RawValue = trigger };
                if (trigger.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
                    property.Parameters["VALUE"] = "DATE-TIME";
                alarm.Properties.Add(property);
                Component.Components.Add(alarm);
            }
            if (dateStamp != DateTime.MinValue && dateStamp != DateTime.MaxValue)
                Component.SetDateTime("DTSTAMP", dateStamp);
            if (lastModified != DateTime.MinValue)
                LastModified = TimeZoneConvert.ConvertTimeToUtc(lastModified, lastModifiedTimeZone);
            Attachments.Clear();
            foreach (var attachment in attachments ?? Array.Empty<IAttachment>())
                Attachments.Add(attachment);
        }

        /// <summary>The calendar the task came in; null for none.</summary>
        public VComponent VCalendar { get; }

        public DateTime Due
        {
            get => End;
            set => End = value;
        }

        public int ProgressPercentage
        {
            get => TaskValues.GetPercent(Component);
            set => TaskValues.SetPercent(Component, value);
        }

        public DateTime Complete
        {
            get => Component.GetDateTime("COMPLETED") ?? DateTime.MinValue;
            set => Component.SetDateTime("COMPLETED", value == DateTime.MinValue ? null : value);
        }
    }
}
