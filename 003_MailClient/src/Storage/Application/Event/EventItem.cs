using MailClient.Schedule;
using MailClient.VObject;

namespace MailClient.Storage.Application.Event
{
    /// <summary>An event or a task of the local store, kept as its iCalendar component (VEVENT, VTODO).</summary>
    public class EventItem : IScheduleObject
    {
        public EventItem(VComponent component)
        {
            Component = component;
        }

        public VComponent Component { get; }

        /// <summary>The folder holding the item; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        public string Summary => Component.GetValue("SUMMARY") ?? string.Empty;
    }
}
