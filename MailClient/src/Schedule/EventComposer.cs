using System;
using System.Collections.Generic;
using MailClient.Attachments;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.TimeZone;
using MailClient.VObject;

namespace MailClient.Schedule
{
    /// <summary>A new event, not kept anywhere yet, built from its parts (an iCalendar VEVENT).</summary>
    public class EventComposer : ScheduleComponent, IEvent
    {
        /// <param name="result">The component to fill; a new VEVENT when null.</param>
        /// <param name="startUTC">The start in UTC; the event keeps start in startTimeZone.</param>
        /// <param name="endUTC">The end in UTC; the event keeps end in endTimeZone.</param>
        /// <param name="vCalendar">The calendar the event comes in; null for none.</param>
        /// <param name="reminderAdvance">How long before the start the reminder comes; negative for none.</param>
        /// <param name="reminderDateTimeUTC">A reminder at a fixed time instead; MinValue or MaxValue for none.</param>
        public EventComposer(VComponent result, RecurrenceRule recurrenceRule, DateTime created,
            DateTime start, DateTime startUTC, TimeZoneInfo startTimeZone,
            DateTime end, DateTime endUTC, TimeZoneInfo endTimeZone,
            ScheduleStatus status, string summary, string description, string location, VComponent vCalendar,
            IEnumerable<string> categories, IEnumerable<MailClient.Schedule.Attendee.Attendee> attendees,
            string organizer, Uri organizerAddress, ScheduleClass classification, ScheduleTransparency transparency,
            TimeSpan reminderAdvance, DateTime reminderDateTimeUTC, DateTime dateStamp, DateTime lastModified,
            TimeZoneInfo lastModifiedTimeZone, IEnumerable<IAttachment> attachments)
            : base(result ?? new VComponent("VEVENT"))
        {
            VCalendar = vCalendar;
            if (recurrenceRule != null)
                Recurrence.CopyFrom(recurrenceRule);
            Created = created;
            StartTimeZone = startTimeZone;
            Start = start;
            EndTimeZone = endTimeZone;
            End = end;
            Status = status;
            Summary = summary;
            Description = description;
            Location = location;
            CategoryNames.Clear();
            foreach (var category in categories ?? Array.Empty<string>())
                CategoryNames.Add(category);
            Attendees.Clear();
            foreach (var attendee in attendees ?? Array.Empty<MailClient.Schedule.Attendee.Attendee>())
                Attendees.Add(attendee);
            OrganizerAddress = organizerAddress;
            OrganizerDisplayName = organizer;
            Class = classification;
            Transparency = transparency;
            ReminderAdvance = reminderAdvance;
            if (reminderDateTimeUTC != DateTime.MinValue && reminderDateTimeUTC != DateTime.MaxValue)
                ReminderDateTimeUTC = reminderDateTimeUTC;
            if (dateStamp != DateTime.MinValue && dateStamp != DateTime.MaxValue)
                Component.SetDateTime("DTSTAMP", dateStamp);
            if (lastModified != DateTime.MinValue)
                LastModified = TimeZoneConvert.ConvertTimeToUtc(lastModified, lastModifiedTimeZone);
            Attachments.Clear();
            foreach (var attachment in attachments ?? Array.Empty<IAttachment>())
                Attachments.Add(attachment);
        }

        /// <summary>An event as its calendar (vCalendar, e.g. read from an .ics file) holds it: its VEVENT, unchanged.</summary>
        public EventComposer(VComponent component, VComponent vCalendar)
            : base(component)
        {
            VCalendar = vCalendar;
        }

        /// <summary>The calendar the event came in; null for none.</summary>
        public VComponent VCalendar { get; }

        public bool IsOnlineMeeting => OnlineMeetingUrl != null;

        public string OnlineMeetingUrl
        {
            get => Component.GetValue("CONFERENCE");
            set => Component.SetValue("CONFERENCE", value);
        }

        public bool IsAllDay() => StartTimeZone.Id == TimeZoneConvert.Floating.Id;
    }
}
