using System;
using System.Linq;
using MailClient.Schedule;
using MailClient.Schedule.TimeZone;
using MailClient.VObject;

namespace MailClient.Storage.Application.Event
{
    /// <summary>
    /// An event of the local store, kept as its iCalendar component (VEVENT) in its folder's
    /// calendar.ics; a task (VTODO) is a TaskItem. Changes reach the store at EndUpdate.
    /// </summary>
    public class EventItem : ScheduleComponent, IEvent
    {
        public EventItem(VComponent component)
            : base(component)
        {
        }

        /// <summary>A new event of the composed one (a copy of its component).</summary>
        public EventItem(IEvent composer)
            : this(CopyComponent(((ScheduleComponent)composer).Component))
        {
        }

        /// <summary>An EventItem for a VEVENT, a TaskItem for a VTODO.</summary>
        public static EventItem Create(VComponent component)
        {
            return component.Name == "VTODO" ? new Task.TaskItem(component) : new EventItem(component);
        }

        /// <summary>What the store keeps of the item beside its component.</summary>
        public EventItemRecord DataObject => dataObject ??= new EventItemRecord(this);

        private EventItemRecord dataObject;

        /// <summary>For an occurrence (or exception) of a series: the series' master in the same folder; else null.</summary>
        public EventItem ParentItem => Type == RecurringItemType.Occurrence || Type == RecurringItemType.Exception
            ? Folder?.EventItems.FirstOrDefault(e => e.Uid == Uid && e.Component.GetValue("RECURRENCE-ID") == null)
            : null;

        /// <summary>For an occurrence: the start it has in its series (RECURRENCE-ID, UTC); null for other items.</summary>
        public DateTime? RecurrenceId => Component.GetDateTime("RECURRENCE-ID");

        public bool IsOnlineMeeting => OnlineMeetingUrl != null;

        public string OnlineMeetingUrl
        {
            get => Component.GetValue("CONFERENCE");
            set => Component.SetValue("CONFERENCE", value);
        }

        public bool IsAllDay() => StartTimeZone.Id == TimeZoneConvert.Floating.Id;

        /// <summary>Marks the item changed and writes its folder.</summary>
        public override void EndUpdate()
        {
            base.EndUpdate();
            Folder?.Store?.Save(Folder);
            EventItemCollection.OnItemChanged(this);
        }

        protected override void ReminderChanged()
        {
            Folder?.Store?.Save(Folder);
            EventItemCollection.OnItemChanged(this);
        }

        public override bool Equals(object obj) => obj is EventItem other && other.GetType() == GetType() && other.Uid == Uid && other.Folder == Folder;

        public override int GetHashCode() => Uid?.GetHashCode() ?? 0;
    }
}
