using System;
using System.Linq;

namespace MailClient.Schedule.Attendee
{
    /// <summary>
    /// A participant of an event or a task (an ATTENDEE line): a value, changed by making a new one
    /// (With...). Two attendees are equal when their addresses are.
    /// </summary>
    public class Attendee
    {
        public Attendee(string displayName, Uri attendeeAddress, AttendeeType type, AttendeeRole role, AttendeePartStatus partStatus,
            bool rsvp, Uri[] delegatedTo, Uri[] delegatedFrom, Uri sentBy, int sequence, DateTime replyTime)
        {
            DisplayName = displayName;
            AttendeeAddress = attendeeAddress;
            Type = type;
            Role = role;
            PartStatus = partStatus;
            Rsvp = rsvp;
            DelegatedTo = delegatedTo ?? Array.Empty<Uri>();
            DelegatedFrom = delegatedFrom ?? Array.Empty<Uri>();
            SentBy = sentBy;
            Sequence = sequence;
            ReplyTime = replyTime;
        }

        public string DisplayName { get; }

        /// <summary>The attendee's calendar address (mailto:...).</summary>
        public Uri AttendeeAddress { get; }

        public AttendeeType Type { get; }

        public AttendeeRole Role { get; }

        public AttendeePartStatus PartStatus { get; }

        /// <summary>An answer is asked for.</summary>
        public bool Rsvp { get; }

        public Uri[] DelegatedTo { get; }

        public Uri[] DelegatedFrom { get; }

        /// <summary>Who acts for the attendee; null for nobody.</summary>
        public Uri SentBy { get; }

        /// <summary>The sequence of the item the attendee last answered.</summary>
        public int Sequence { get; }

        /// <summary>When the attendee last answered.</summary>
        public DateTime ReplyTime { get; }

        public ScheduleAgent ScheduleAgent { get; private set; }

        /// <summary>The mail address of AttendeeAddress (its mailto part).</summary>
        public string EmailAddress => AttendeeAddress == null ? null
            : AttendeeAddress.Scheme == "mailto" ? Uri.UnescapeDataString(AttendeeAddress.OriginalString.Substring("mailto:".Length)) : AttendeeAddress.OriginalString;

        /// <summary>The name shown: DisplayName, else the mail address.</summary>
        public string NameOrAddress => string.IsNullOrEmpty(DisplayName) ? EmailAddress : DisplayName;

        public Attendee WithPartStatus(AttendeePartStatus partStatus)
        {
            return new Attendee(DisplayName, AttendeeAddress, Type, Role, partStatus, Rsvp, DelegatedTo, DelegatedFrom, SentBy, Sequence, DateTime.UtcNow) { ScheduleAgent = ScheduleAgent };
        }

        public Attendee WithSentBy(Uri sentBy)
        {
            return new Attendee(DisplayName, AttendeeAddress, Type, Role, PartStatus, Rsvp, DelegatedTo, DelegatedFrom, sentBy, Sequence, ReplyTime) { ScheduleAgent = ScheduleAgent };
        }

        public Attendee WithRole(AttendeeRole role)
        {
            return new Attendee(DisplayName, AttendeeAddress, Type, role, PartStatus, Rsvp, DelegatedTo, DelegatedFrom, SentBy, Sequence, ReplyTime) { ScheduleAgent = ScheduleAgent };
        }

        public Attendee WithScheduleAgent(ScheduleAgent scheduleAgent)
        {
            return new Attendee(DisplayName, AttendeeAddress, Type, Role, PartStatus, Rsvp, DelegatedTo, DelegatedFrom, SentBy, Sequence, ReplyTime) { ScheduleAgent = scheduleAgent };
        }

        /// <summary>True when the attendee's address is the given mail address (case ignored).</summary>
        public bool HasAddress(string address)
        {
            return address != null && string.Equals(EmailAddress, address, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is Attendee other && string.Equals(EmailAddress, other.EmailAddress, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (EmailAddress ?? string.Empty).ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? EmailAddress : DisplayName + " <" + EmailAddress + ">";
        }
    }
}
