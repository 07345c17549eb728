/*
 * Wraps an iCalendar VEVENT or VTODO so that each typed property reads from and writes straight
 * into the component, which is therefore always the stored form. Dates go through ReadDate and
 * WriteDate, with a time zone for each end kept in fields. Attendees, categories and attachments
 * are held in ValueCollection lists that rewrite their whole set of properties on every change.
 * Reminders live in VALARM subcomponents: one main alarm with a relative or absolute TRIGGER, and
 * at most one snooze alarm tied to it by RELATED-TO. ReminderDueUTC works out the next due time
 * from these and ACKNOWLEDGED, and EndUpdate stamps LAST-MODIFIED, DTSTAMP and SEQUENCE after
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MailClient.Attachments;
using MailClient.Schedule.Attendee;
using MailClient.Schedule.Recurrence;
using MailClient.Schedule.TimeZone;
using MailClient.Storage.Application;
using MailClient.VObject;

namespace MailClient.Schedule
{
    /// <summary>
    /// An event (VEVENT) or a task (VTODO) kept as its iCalendar component: every property read
    /// and written there, so the component is always what is stored.
    /// </summary>
    public abstract class ScheduleComponent : IScheduleObject
    {
        /// <summary>
        /// Basic iCalendar date-time text with no separators; a trailing 'Z' makes it UTC,
        /// otherwise it is floating or tied to a TZID parameter.
        /// </summary>
        private const string DateTimeFormat = "yyyyMMdd'T'HHmmss";

        /// <summary>
        /// Set from the component in the constructor and reused by the Start and End setters, so
        /// writing a new time keeps the zone the property already had.
        /// </summary>
        private TimeZoneInfo startTimeZone;
        private TimeZoneInfo endTimeZone;
        /// <summary>
        /// Built once; its Changed callback writes RRULE back whenever the rule is edited.
        /// </summary>
        private readonly RecurrenceRule recurrence;
        /// <summary>
        /// Snapshots taken in the constructor; properties changed on the component by other means
        /// afterwards are not seen by these lists.
        /// </summary>
        private readonly ValueCollection<MailClient.Schedule.Attendee.Attendee> attendees;
        private readonly ValueCollection<string> categoryNames;
        private readonly ValueCollection<IAttachment> attachments;

        /// <summary>
        /// Component must be assigned first, because ReadDate, EndPropertyName and the readers
        /// below all go through it.
        /// </summary>
        protected ScheduleComponent(VComponent component)
        {
            Component = component;
            // Every item gets a UID, so Uid is never null after construction.
            if (component.GetValue("UID") == null)
                component.SetValue("UID", Guid.NewGuid().ToString());
            // The zone fields are still null here, so a missing DTSTART or end falls back to
            // TimeZoneInfo.Local.
            startTimeZone = ReadDate("DTSTART").timeZone;
            endTimeZone = ReadDate(EndPropertyName).timeZone;
            recurrence = RecurrenceRule.Parse(component.GetValue("RRULE"));
            recurrence.Changed = () => Component.SetValue("RRULE", recurrence.ToString());
            // Each list receives the current values plus a writer that replaces the matching
            // properties whenever the list changes.
            attendees = new ValueCollection<MailClient.Schedule.Attendee.Attendee>(ReadAttendees(), WriteAttendees);
            categoryNames = new ValueCollection<string>(ReadList("CATEGORIES"), WriteCategories);
            attachments = new ValueCollection<IAttachment>(ReadAttachments(), WriteAttachments);
        }

        /// <summary>The iCalendar component (VEVENT, VTODO).</summary>
        public VComponent Component { get; }

        /// <summary>The item alone as the text of an iCalendar file.</summary>
        public string ToCalendarText()
        {
            // A fresh VCALENDAR wrapper carrying only VERSION, PRODID and this one component.
            var calendar = new VComponent("VCALENDAR");
            calendar.SetValue("VERSION", "2.0");
            calendar.SetValue("PRODID", "-//" + System.Windows.Forms.Application.ProductName + "//EN");
            calendar.Components.Add(Component);
            return calendar.Compose();
        }

        /// <summary>The folder holding the item; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        /// <summary>The property holding the end: DTEND of an event, DUE of a task.</summary>
        protected string EndPropertyName => Component.Name == "VTODO" ? "DUE" : "DTEND";

        public string Uid => Component.GetValue("UID");

        /// <summary>
        /// An empty string is written as null and an absent value reads as empty, so the two count
        /// as the same thing.
        /// </summary>
        public string Summary
        {
            get => Component.GetValue("SUMMARY") ?? string.Empty;
            set => Component.SetValue("SUMMARY", string.IsNullOrEmpty(value) ? null : value);
        }

        public string Description
        {
            get => Component.GetValue("DESCRIPTION") ?? string.Empty;
            set => Component.SetValue("DESCRIPTION", string.IsNullOrEmpty(value) ? null : value);
        }

        public string Location
        {
            get => Component.GetValue("LOCATION") ?? string.Empty;
            set => Component.SetValue("LOCATION", string.IsNullOrEmpty(value) ? null : value);
        }

        /// <summary>
        /// Unlike the text properties above, null passes through both ways here.
        /// </summary>
        public string Url
        {
            get => Component.GetValue("URL");
            set => Component.SetValue("URL", value);
        }

        /// <summary>
        /// DateTime.MinValue means absent in both directions: it is what the getter returns for a
        /// missing property and what the setter writes as null.
        /// </summary>
        public DateTime Created
        {
            get => Component.GetDateTime("CREATED") ?? DateTime.MinValue;
            set => Component.SetDateTime("CREATED", value == DateTime.MinValue ? null : value);
        }

        public DateTime LastModified
        {
            get => Component.GetDateTime("LAST-MODIFIED") ?? DateTime.MinValue;
            set => Component.SetDateTime("LAST-MODIFIED", value == DateTime.MinValue ? null : value);
        }

        /// <summary>
        /// The value is a wall-clock time in StartTimeZone; the setter keeps the current zone.
        /// </summary>
        public DateTime Start
        {
            get => ReadDate("DTSTART").value;
            set => WriteDate("DTSTART", value, startTimeZone);
        }

        public TimeZoneInfo StartTimeZone
        {
            get => startTimeZone;
            set
            {
                // The old wall-clock value is read before the zone changes and written back under
                // the new one, so 09:00 stays 09:00 and the instant moves; with no start,
                // WriteDate writes nothing and only the field changes.
                DateTime start = Start;
                startTimeZone = value ?? TimeZoneInfo.Local;
                WriteDate("DTSTART", start, startTimeZone);
            }
        }

        public DateTime End
        {
            get => ReadDate(EndPropertyName).value;
            set => WriteDate(EndPropertyName, value, endTimeZone);
        }

        public TimeZoneInfo EndTimeZone
        {
            get => endTimeZone;
            set
            {
                DateTime end = End;
                endTimeZone = value ?? TimeZoneInfo.Local;
                WriteDate(EndPropertyName, end, endTimeZone);
            }
        }

        /// <summary>
        /// MinValue, meaning no start, is passed through unconverted.
        /// </summary>
        public DateTime StartUTC => Start == DateTime.MinValue ? DateTime.MinValue : TimeZoneConvert.ConvertTimeToUtc(Start, StartTimeZone);

        public DateTime EndUTC => End == DateTime.MinValue ? DateTime.MinValue : TimeZoneConvert.ConvertTimeToUtc(End, EndTimeZone);

        public ScheduleStatus Status
        {
            get
            {
                // Text is turned into enum names: NEEDS-ACTION becomes NEEDSACTION, and IN-PROCESS
                // becomes INPROCESS and then INPROGRESS, parsed ignoring case; absent or unknown
                // text gives Active.
                string value = Component.GetValue("STATUS");
                return value == null ? ScheduleStatus.Active : Enum.TryParse(value.Replace("-", string.Empty).Replace("PROCESS", "PROGRESS"), true, out ScheduleStatus status) ? status : ScheduleStatus.Active;
            }
            // The reverse mapping: Active is written as null, the two hyphenated names are spelled
            // out, and every other member is written as its name in capitals.
            set => Component.SetValue("STATUS", value == ScheduleStatus.Active ? null
                : value == ScheduleStatus.NeedsAction ? "NEEDS-ACTION" : value == ScheduleStatus.InProgress ? "IN-PROCESS" : value.ToString().ToUpperInvariant());
        }

        public ScheduleClass Class
        {
            // Absent or unrecognised CLASS reads as ScheduleClass.None, and None is written as
            // null.
            get => Enum.TryParse(Component.GetValue("CLASS") ?? string.Empty, true, out StandardScheduleClass value) ? new ScheduleClass(value) : ScheduleClass.None;
            set => Component.SetValue("CLASS", value.Value == StandardScheduleClass.None ? null : value.Value.ToString().ToUpperInvariant());
        }

        /// <summary>TRANSP, with the busy status (Tentative, OutOfOffice) beside it in X-MICROSOFT-CDO-BUSYSTATUS.</summary>
        public ScheduleTransparency Transparency
        {
            get
            {
                // The busy status is checked first because it carries the states TRANSP cannot
                // hold; without one of those two values, TRANSP alone decides.
                switch (Component.GetValue("X-MICROSOFT-CDO-BUSYSTATUS")?.ToUpperInvariant())
                {
                    case "TENTATIVE":
                        return ScheduleTransparency.Tentative;
                    case "OOF":
                        return ScheduleTransparency.OutOfOffice;
                }
                return string.Equals(Component.GetValue("TRANSP"), "TRANSPARENT", StringComparison.OrdinalIgnoreCase) ? ScheduleTransparency.Transparent : ScheduleTransparency.Opaque;
            }
            set
            {
                // Both properties are always written: Transparent gives TRANSPARENT/FREE,
                // Tentative gives OPAQUE/TENTATIVE, OutOfOffice gives OPAQUE/OOF, and Opaque gives
                // OPAQUE/BUSY.
                Component.SetValue("TRANSP", value == ScheduleTransparency.Transparent ? "TRANSPARENT" : "OPAQUE");
                Component.SetValue("X-MICROSOFT-CDO-BUSYSTATUS", value == ScheduleTransparency.Transparent ? "FREE" : value == ScheduleTransparency.Tentative ? "TENTATIVE"
                    : value == ScheduleTransparency.OutOfOffice ? "OOF" : "BUSY");
            }
        }

        /// <summary>
        /// The live lists: adding, removing, replacing or clearing an entry rewrites the matching
        /// properties at once.
        /// </summary>
        public ICollection<string> CategoryNames => categoryNames;

        public ICollection<MailClient.Schedule.Attendee.Attendee> Attendees => attendees;

        public IList<IAttachment> Attachments => attachments;

        public string OrganizerDisplayName
        {
            get => Organizer?.Parameters.TryGetValue("CN", out var name) == true ? name : null;
            // Each organizer setter rebuilds ORGANIZER from its own new value and the other two
            // current ones, so setting a name while there is no address writes nothing.
            set => WriteOrganizer(value, OrganizerAddress, OrganizerSentBy);
        }

        public Uri OrganizerAddress
        {
            get => Organizer != null && Uri.TryCreate(Organizer.Value, UriKind.Absolute, out var uri) ? uri : null;
            set => WriteOrganizer(OrganizerDisplayName, value, OrganizerSentBy);
        }

        public Uri OrganizerSentBy
        {
            get => Organizer?.Parameters.TryGetValue("SENT-BY", out var sentBy) == true && Uri.TryCreate(sentBy, UriKind.Absolute, out var uri) ? uri : null;
            set => WriteOrganizer(OrganizerDisplayName, OrganizerAddress, value);
        }

        /// <summary>
        /// The first ORGANIZER property, or null when there is none.
        /// </summary>
        private VProperty Organizer => Component.Properties.FirstOrDefault(p => p.Name == "ORGANIZER");

        public TimeSpan ReminderAdvance
        {
            get
            {
                var trigger = MainAlarm?.Properties.FirstOrDefault(p => p.Name == "TRIGGER");
                // A trigger before the start is a negative duration, so -PT15M reads as 15
                // minutes; a missing, absolute or unreadable trigger gives one negative tick,
                // meaning no relative reminder.
                return trigger != null && !IsAbsolute(trigger) && TryParseDuration(trigger.RawValue, out var duration) ? duration.Negate() : new TimeSpan(-1);
            }
            set
            {
                // Every VALARM goes, the snooze included, so a new reminder starts unacknowledged;
                // a negative value leaves no alarm at all.
                Component.Components.RemoveAll(c => c.Name == "VALARM");
                if (value >= TimeSpan.Zero)
                    Component.Components.Add(NewAlarm(new VProperty("TRIGGER", null) { RawValue = FormatDuration(value.Negate()) }));
            }
        }

        public DateTime ReminderDateTimeUTC
        {
            get
            {
                var trigger = MainAlarm?.Properties.FirstOrDefault(p => p.Name == "TRIGGER");
                // Only an absolute trigger counts here; otherwise MaxValue stands for no fixed
                // reminder time.
                return trigger != null && IsAbsolute(trigger) && TryParseUtc(trigger.RawValue, out var time) ? time : DateTime.MaxValue;
            }
            set
            {
                Component.Components.RemoveAll(c => c.Name == "VALARM");
                // Both MinValue and MaxValue mean no reminder, so only the old alarms are removed.
                if (value != DateTime.MaxValue && value != DateTime.MinValue)
                    Component.Components.Add(NewAlarm(AbsoluteTrigger(value)));
            }
        }

        public DateTime? ReminderDueUTC
        {
            get
            {
                // A snooze takes precedence over everything else and is returned even if the main
                // alarm was acknowledged.
                var snooze = Component.Components.FirstOrDefault(c => c.Name == "VALARM" && IsSnooze(c));
                if (snooze != null)
                    return TryParseUtc(snooze.Properties.First(p => p.Name == "TRIGGER").RawValue, out var snoozed) ? snoozed : (DateTime?)null;
                var alarm = MainAlarm;
                if (alarm == null)
                    return null;
                DateTime? acknowledged = alarm.GetDateTime("ACKNOWLEDGED");
                // A fixed-time reminder is due once: after it is acknowledged nothing is waiting.
                if (ReminderDateTimeUTC != DateTime.MaxValue)
                    return acknowledged == null ? ReminderDateTimeUTC : (DateTime?)null;
                // A task with only a due date has its reminder counted back from the due time
                // instead.
                if (Component.Name == "VTODO" && Start == DateTime.MinValue)
                    return acknowledged == null && EndUTC != DateTime.MinValue ? EndUTC - ReminderAdvance : (DateTime?)null;
                if (Start == DateTime.MinValue)
                    return null;
                // The first start of the series whose reminder comes after the last one put away
                // (a single item has one start: once put away, nothing waits).
                foreach (var occurrence in recurrence.GetOccurrences(Start, StartTimeZone).Take(10000))
                {
                    // Example: a 15-minute advance on a weekly 09:00 series acknowledged at this
                    // week's 08:45 skips that one and returns next week's 08:45; Take bounds the
                    // search for an endless rule.
                    DateTime due = TimeZoneConvert.ConvertTimeToUtc(occurrence, StartTimeZone) - ReminderAdvance;
                    if (acknowledged == null || due > acknowledged)
                        return due;
                }
                return null;
            }
        }

        public bool IsReminderSnoozed => Component.Components.Any(c => c.Name == "VALARM" && IsSnooze(c));

        /// <summary>
        /// The snooze is removed first so that ReminderDueUTC below is computed from the main
        /// alarm, not from the snooze time.
        /// </summary>
        public void DismissReminder()
        {
            Component.Components.RemoveAll(c => c.Name == "VALARM" && IsSnooze(c));
            // The reminder waiting (a series': its start's) is put away, and those before it.
            DateTime? due = ReminderDueUTC;
            // A due time still in the future is stored as ACKNOWLEDGED so that this occurrence
            // counts as put away: a reminder due at 10:00 and dismissed at 09:50 stores 10:00, and
            // the series then moves on to its next start.
            MainAlarm?.SetDateTime("ACKNOWLEDGED", due != null && due > DateTime.UtcNow ? due : DateTime.UtcNow);
            ReminderChanged();
        }

        public void SnoozeReminder(DateTime untilUtc)
        {
            // Without a main alarm there is nothing to snooze, and the ReminderChanged hook is not
            // called.
            var alarm = MainAlarm;
            if (alarm == null)
                return;
            // The main alarm is acknowledged now, and any earlier snooze is replaced by a single
            // new one, so ReminderDueUTC afterwards returns untilUtc.
            alarm.SetDateTime("ACKNOWLEDGED", DateTime.UtcNow);
            Component.Components.RemoveAll(c => c.Name == "VALARM" && IsSnooze(c));
            // A snooze is an alarm of its own at a fixed time, related to the one snoozed (RFC 9074).
            var snooze = NewAlarm(AbsoluteTrigger(untilUtc));
            // Alarms read from elsewhere may lack a UID, which the RELATED-TO link needs; NewAlarm
            // always gives one.
            if (alarm.GetValue("UID") == null)
                alarm.SetValue("UID", Guid.NewGuid().ToString());
            snooze.Properties.Add(new VProperty("RELATED-TO", alarm.GetValue("UID"), new Dictionary<string, string> { ["RELTYPE"] = "SNOOZE" }));
            Component.Components.Add(snooze);
            ReminderChanged();
        }

        /// <summary>Called when a reminder was dismissed or snoozed.</summary>
        protected virtual void ReminderChanged()
        {
        }

        public RecurrenceRule Recurrence => recurrence;

        /// <summary>
        /// RECURRENCE-ID marks one changed occurrence of a series; otherwise a rule with a
        /// frequency makes the item a series master.
        /// </summary>
        public RecurringItemType Type => Component.GetValue("RECURRENCE-ID") != null ? RecurringItemType.Occurrence
            : recurrence.Frequency != RecurrenceFrequency.None ? RecurringItemType.Master : RecurringItemType.Single;

        public ScheduleObjectFlags Flags
        {
            // Stored as the integer value of the flags, so flags worth 5 are written as "5" and
            // Enum.TryParse reads the number back; None is written as null.
            get => Enum.TryParse(Component.GetValue("X-MAILIM-FLAGS") ?? string.Empty, out ScheduleObjectFlags flags) ? flags : ScheduleObjectFlags.None;
            set => Component.SetValue("X-MAILIM-FLAGS", value == ScheduleObjectFlags.None ? null : ((int)value).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// An empty hook for subclasses, paired with EndUpdate.
        /// </summary>
        public virtual void BeginUpdate()
        {
        }

        /// <summary>Marks the item changed (LAST-MODIFIED, SEQUENCE).</summary>
        public virtual void EndUpdate()
        {
            // LAST-MODIFIED and DTSTAMP both take the current UTC time.
            LastModified = DateTime.UtcNow;
            Component.SetValue("DTSTAMP", DateTime.UtcNow.ToString(DateTimeFormat + "'Z'", CultureInfo.InvariantCulture));
            // A missing or non-numeric SEQUENCE counts as 0, so the first edit writes 1.
            int.TryParse(Component.GetValue("SEQUENCE"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int sequence);
            Component.SetValue("SEQUENCE", (sequence + 1).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A copy of a component (through its text), to keep apart from the original.</summary>
        public static VComponent CopyComponent(VComponent component)
        {
            // A round trip through the composed text, so the copy holds only what Compose writes.
            return VComponent.Parse(component.Compose())[0];
        }

        private (DateTime value, TimeZoneInfo timeZone) ReadDate(string name)
        {
            var property = Component.Properties.FirstOrDefault(p => p.Name == name);
            // Absent or empty: MinValue together with the cached zone for that end, or Local when
            // none is cached.
            if (property == null || string.IsNullOrEmpty(property.RawValue))
                return (DateTime.MinValue, name == "DTSTART" ? startTimeZone ?? TimeZoneInfo.Local : endTimeZone ?? TimeZoneInfo.Local);
            string raw = property.RawValue.Trim();
            // An eight-character date-only value reads as midnight with the floating zone.
            if (raw.Length == 8 && DateTime.TryParseExact(raw, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                return (date, TimeZoneConvert.Floating);
            if (raw.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
                return TryParseUtc(raw, out var utc) ? (DateTime.SpecifyKind(utc, DateTimeKind.Unspecified), TimeZoneInfo.Utc) : (DateTime.MinValue, TimeZoneInfo.Utc);
            // When parsing fails, local keeps the default DateTime, which equals MinValue, so bad
            // text reads as absent.
            DateTime.TryParseExact(raw, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var local);
            // An unknown TZID falls back to Local; with no TZID the value is floating.
            if (property.Parameters.TryGetValue("TZID", out var tzid))
                return (local, TimeZoneConvert.FindTimeZone(tzid) ?? TimeZoneInfo.Local);
            return (local, TimeZoneConvert.Floating);
        }

        private void WriteDate(string name, DateTime value, TimeZoneInfo timeZone)
        {
            // Old copies are removed first so exactly one property remains; MinValue or MaxValue
            // leaves none.
            Component.Properties.RemoveAll(p => p.Name == name);
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return;
            var property = new VProperty(name, null);
            if (timeZone == null || timeZone.Id == TimeZoneConvert.Floating.Id)
                property.RawValue = value.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            else if (timeZone.Id == TimeZoneInfo.Utc.Id || timeZone.BaseUtcOffset == TimeSpan.Zero && !timeZone.SupportsDaylightSavingTime && timeZone.Id == "UTC")
                property.RawValue = value.ToString(DateTimeFormat, CultureInfo.InvariantCulture) + "Z";
            else
            {
                property.Parameters["TZID"] = timeZone.Id;
                property.RawValue = value.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }
            // The date property is placed just before SUMMARY when that exists, otherwise at the
            // end.
            int index = Component.Properties.FindIndex(p => p.Name == "SUMMARY");
            Component.Properties.Insert(index < 0 ? Component.Properties.Count : index, property);
        }

        private static bool TryParseUtc(string raw, out DateTime value)
        {
            // The trailing Z is required, and the result has Kind Utc.
            return DateTime.TryParseExact(raw.Trim(), DateTimeFormat + "'Z'", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out value);
        }

        /// <summary>
        /// The first VALARM that is not a snooze, or null when there is none.
        /// </summary>
        private VComponent MainAlarm => Component.Components.FirstOrDefault(c => c.Name == "VALARM" && !IsSnooze(c));

        private static bool IsSnooze(VComponent alarm)
        {
            // A snooze is recognised only by a RELATED-TO property whose RELTYPE is SNOOZE, in any
            // case.
            return alarm.Properties.Any(p => p.Name == "RELATED-TO" && p.Parameters.TryGetValue("RELTYPE", out var type) && type.Equals("SNOOZE", StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsAbsolute(VProperty trigger)
        {
            // VALUE=DATE-TIME marks a fixed time; any other trigger is read as a duration.
            return trigger.Parameters.TryGetValue("VALUE", out var type) && type.Equals("DATE-TIME", StringComparison.OrdinalIgnoreCase);
        }

        private VComponent NewAlarm(VProperty trigger)
        {
            var alarm = new VComponent("VALARM");
            // Each alarm gets its own UID so that a later snooze can point at it.
            alarm.SetValue("UID", Guid.NewGuid().ToString());
            alarm.SetValue("ACTION", "DISPLAY");
            alarm.SetValue("DESCRIPTION", Summary.Length > 0 ? Summary : "Reminder");
            alarm.Properties.Add(trigger);
            return alarm;
        }

        private static VProperty AbsoluteTrigger(DateTime utc)
        {
            return new VProperty("TRIGGER", null, new Dictionary<string, string> { ["VALUE"] = "DATE-TIME" })
            {
                // ToUniversalTime treats a Local or Unspecified value as local time; a Utc value
                // is kept as it is.
                RawValue = utc.ToUniversalTime().ToString(DateTimeFormat + "'Z'", CultureInfo.InvariantCulture)
            };
        }

        /// <summary>An iCalendar duration: -P1DT2H30M for minus a day, two hours and a half.</summary>
        public static string FormatDuration(TimeSpan value)
        {
            // The sign goes in front and the rest is built from the absolute value: 90 seconds
            // gives PT1M30S, exactly one day gives P1D with no time part, and zero gives PT0M;
            // milliseconds are dropped and weeks are never written.
            var text = new StringBuilder(value < TimeSpan.Zero ? "-P" : "P");
            value = value.Duration();
            if (value.Days > 0)
                text.Append(value.Days).Append('D');
            if (value.Hours > 0 || value.Minutes > 0 || value.Seconds > 0 || value.Days == 0)
            {
                text.Append('T');
                if (value.Hours > 0)
                    text.Append(value.Hours).Append('H');
                if (value.Minutes > 0 || value.Hours == 0 && value.Seconds == 0)
                    text.Append(value.Minutes).Append('M');
                if (value.Seconds > 0)
                    text.Append(value.Seconds).Append('S');
            }
            return text.ToString();
        }

        public static bool TryParseDuration(string text, out TimeSpan value)
        {
            value = TimeSpan.Zero;
            if (string.IsNullOrEmpty(text))
                return false;
            text = text.Trim().ToUpperInvariant();
            // Only a leading sign counts; it is stripped before the P check.
            bool negative = text.StartsWith("-");
            text = text.TrimStart('+', '-');
            if (!text.StartsWith("P"))
                return false;
            int number = 0;
            bool any = false;
            // Digits build up a number, and each designator letter adds that many units and resets
            // it; T is skipped. Example: -PT15M reads T, then 15, then M, giving 15 minutes, which
            // is then negated.
            foreach (char c in text.Substring(1))
            {
                if (char.IsDigit(c))
                {
                    number = number * 10 + (c - '0');
                    any = true;
                    continue;
                }
                switch (c)
                {
                    case 'W': value += TimeSpan.FromDays(7 * number); break;
                    case 'D': value += TimeSpan.FromDays(number); break;
                    case 'H': value += TimeSpan.FromHours(number); break;
                    case 'M': value += TimeSpan.FromMinutes(number); break;
                    case 'S': value += TimeSpan.FromSeconds(number); break;
                    case 'T': break;
                    // Any other letter fails the whole parse.
                    default: return false;
                }
                number = 0;
            }
            if (negative)
                value = value.Negate();
            // True only when at least one digit was seen, so a bare P or PT fails.
            return any;
        }

        private void WriteOrganizer(string displayName, Uri address, Uri sentBy)
        {
            // A null address removes the organizer completely, together with its name and sent-by.
            Component.Properties.RemoveAll(p => p.Name == "ORGANIZER");
            if (address == null)
                return;
            var property = new VProperty("ORGANIZER", null) { RawValue = address.OriginalString };
            if (!string.IsNullOrEmpty(displayName))
                property.Parameters["CN"] = Quote(displayName);
            if (sentBy != null)
                property.Parameters["SENT-BY"] = Quote(sentBy.OriginalString);
            Component.Properties.Add(property);
        }

        /// <summary>
        /// Double quotes inside become single quotes, since a quoted parameter value cannot contain
        /// them.
        /// </summary>
        private static string Quote(string value) => "\"" + value.Replace("\"", "'") + "\"";

        /// <summary>
        /// Null stays null; quotes are trimmed from both ends.
        /// </summary>
        private static string Unquote(string value) => value?.Trim('"');

        /// <summary>
        /// The array index is cast straight to StandardAttendeePartStatus and back, so this order
        /// must match the enum's numbering; the same holds for RoleNames and StandardAttendeeRole.
        /// </summary>
        private static readonly string[] PartStatusNames = { "NEEDS-ACTION", "ACCEPTED", "DECLINED", "TENTATIVE", "DELEGATED", "COMPLETED", "IN-PROCESS" };

        private static readonly string[] RoleNames = { "CHAIR", "REQ-PARTICIPANT", "OPT-PARTICIPANT", "NON-PARTICIPANT" };

        private IEnumerable<MailClient.Schedule.Attendee.Attendee> ReadAttendees()
        {
            foreach (var property in Component.Properties.Where(p => p.Name == "ATTENDEE"))
            {
                // An attendee whose value is not an absolute URI is skipped.
                if (!Uri.TryCreate(property.Value, UriKind.Absolute, out var address))
                    continue;
                string Parameter(string name) => property.Parameters.TryGetValue(name, out var value) ? Unquote(value) : null;
                // A missing CUTYPE reads as INDIVIDUAL; an unknown one leaves the enum's zero
                // value.
                Enum.TryParse(Parameter("CUTYPE") ?? "INDIVIDUAL", true, out StandardAttendeeType type);
                // A missing role or status takes the standard default, and a name not in the table
                // gives -1, which maps to Required or NeedsAction below.
                int role = Array.IndexOf(RoleNames, (Parameter("ROLE") ?? "REQ-PARTICIPANT").ToUpperInvariant());
                int partStatus = Array.IndexOf(PartStatusNames, (Parameter("PARTSTAT") ?? "NEEDS-ACTION").ToUpperInvariant());
                Uri.TryCreate(Parameter("SENT-BY") ?? string.Empty, UriKind.Absolute, out var sentBy);
                // RSVP is true only for the text TRUE; the remaining arguments are empty arrays,
                // zero and MinValue.
                var attendee = new MailClient.Schedule.Attendee.Attendee(Parameter("CN"), address, new AttendeeType(type),
                    new AttendeeRole(role < 0 ? StandardAttendeeRole.Required : (StandardAttendeeRole)role),
                    new AttendeePartStatus(partStatus < 0 ? StandardAttendeePartStatus.NeedsAction : (StandardAttendeePartStatus)partStatus),
                    string.Equals(Parameter("RSVP"), "TRUE", StringComparison.OrdinalIgnoreCase), Array.Empty<Uri>(), Array.Empty<Uri>(), sentBy, 0, DateTime.MinValue);
                if (Enum.TryParse(Parameter("SCHEDULE-AGENT") ?? string.Empty, true, out ScheduleAgent agent))
                    attendee = attendee.WithScheduleAgent(agent);
                yield return attendee;
            }
        }

        private void WriteAttendees(IEnumerable<MailClient.Schedule.Attendee.Attendee> items)
        {
            // The whole set is rewritten, so list order becomes property order.
            Component.Properties.RemoveAll(p => p.Name == "ATTENDEE");
            foreach (var attendee in items)
            {
                var property = new VProperty("ATTENDEE", null) { RawValue = attendee.AttendeeAddress.OriginalString };
                if (!string.IsNullOrEmpty(attendee.DisplayName))
                    property.Parameters["CN"] = Quote(attendee.DisplayName);
                property.Parameters["CUTYPE"] = attendee.Type.Type.ToString().ToUpperInvariant();
                property.Parameters["ROLE"] = RoleNames[(int)attendee.Role.Role];
                property.Parameters["PARTSTAT"] = PartStatusNames[(int)attendee.PartStatus.PartStatus];
                if (attendee.Rsvp)
                    property.Parameters["RSVP"] = "TRUE";
                if (attendee.SentBy != null)
                    property.Parameters["SENT-BY"] = Quote(attendee.SentBy.OriginalString);
                // SCHEDULE-AGENT is written only when it is something other than Server.
                if (attendee.ScheduleAgent != ScheduleAgent.Server)
                    property.Parameters["SCHEDULE-AGENT"] = attendee.ScheduleAgent.ToString().ToUpperInvariant();
                Component.Properties.Add(property);
            }
        }

        private IEnumerable<string> ReadList(string name)
        {
            // Every CATEGORIES property contributes, and their names are merged into one list.
            var raw = Component.Properties.Where(p => p.Name == name).Select(p => p.RawValue);
            foreach (var value in raw)
            {
                var current = new StringBuilder();
                for (int i = 0; i < value.Length; i++)
                {
                    // A backslash makes the next character literal; for example a\,b,c gives "a,b"
                    // and "c". Empty names between commas are kept, but an empty last one is
                    // dropped.
                    if (value[i] == '\\' && i + 1 < value.Length)
                        current.Append(value[++i]);
                    else if (value[i] == ',')
                    {
                        yield return current.ToString();
                        current.Clear();
                    }
                    else
                        current.Append(value[i]);
                }
                if (current.Length > 0)
                    yield return current.ToString();
            }
        }

        private void WriteCategories(IEnumerable<string> items)
        {
            Component.Properties.RemoveAll(p => p.Name == "CATEGORIES");
            // Empty names are dropped, and no names at all leaves no CATEGORIES property.
            var names = items.Where(n => !string.IsNullOrEmpty(n)).ToList();
            if (names.Count > 0)
                Component.Properties.Add(new VProperty("CATEGORIES", null) { RawValue = string.Join(",", names.Select(n => n.Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;"))) });
        }

        private IEnumerable<IAttachment> ReadAttachments()
        {
            foreach (var property in Component.Properties.Where(p => p.Name == "ATTACH"))
            {
                property.Parameters.TryGetValue("X-FILENAME", out var name);
                property.Parameters.TryGetValue("FMTTYPE", out var type);
                // Only base64 content becomes a file attachment, decoded into memory; invalid
                // base64 throws FormatException, and because the list is read in the constructor
                // it throws there.
                if (property.Parameters.TryGetValue("ENCODING", out var encoding) && encoding.Equals("BASE64", StringComparison.OrdinalIgnoreCase))
                    yield return new AttachmentComposer(AttachmentType.File, Unquote(name) ?? string.Empty, Unquote(type), new MemoryStream(Convert.FromBase64String(property.RawValue.Trim())));
                else
                    yield return new AttachmentComposer(AttachmentType.Link, Unquote(name) ?? property.RawValue, Unquote(type), Stream.Null, null, property.RawValue);
            }
        }

        private void WriteAttachments(IEnumerable<IAttachment> items)
        {
            Component.Properties.RemoveAll(p => p.Name == "ATTACH");
            foreach (var attachment in items)
            {
                var property = new VProperty("ATTACH", null);
                // A link writes only its reference; any other attachment has its whole content
                // base64-encoded into the property.
                if (attachment.AttachmentType == AttachmentType.Link)
                    property.RawValue = attachment.ReferenceUri;
                else
                {
                    // A null ContentStream gives empty content, and the stream is disposed once it
                    // has been copied.
                    using (var stream = attachment.ContentStream ?? Stream.Null)
                    using (var copy = new MemoryStream())
                    {
                        stream.CopyTo(copy);
                        property.RawValue = Convert.ToBase64String(copy.ToArray());
                    }
                    property.Parameters["ENCODING"] = "BASE64";
                    property.Parameters["VALUE"] = "BINARY";
                }
                if (!string.IsNullOrEmpty(attachment.ContentType))
                    property.Parameters["FMTTYPE"] = attachment.ContentType;
                // X-FILENAME is always written, quoted, and empty when there is no file name.
                property.Parameters["X-FILENAME"] = Quote(attachment.Filename ?? string.Empty);
                Component.Properties.Add(property);
            }
        }

        /// <summary>A list whose every change is written back to the component.</summary>
        private sealed class ValueCollection<T> : Collection<T>
        {
            /// <summary>
            /// Receives the whole list after each change, never just the item that changed.
            /// </summary>
            private readonly Action<IEnumerable<T>> write;

            /// <summary>
            /// ToList runs the lazy reader exactly once, here.
            /// </summary>
            public ValueCollection(IEnumerable<T> items, Action<IEnumerable<T>> write)
                : base(items.ToList())
            {
                this.write = write;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                // The base change comes first so the writer sees the list with the new item in it.
                write(this);
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                write(this);
            }

            protected override void SetItem(int index, T item)
            {
                base.SetItem(index, item);
                write(this);
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                // Clearing writes an empty list, which removes every matching property.
                write(this);
            }
        }
    }
}
