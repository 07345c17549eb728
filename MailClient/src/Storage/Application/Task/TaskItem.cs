using System;
using MailClient.Schedule;
using MailClient.Storage.Application.Event;
using MailClient.VObject;

namespace MailClient.Storage.Application.Task
{
    /// <summary>A task of the local store, kept as its iCalendar component (VTODO) beside its folder's events.</summary>
    public class TaskItem : EventItem, ITask
    {
        public TaskItem(VComponent component)
            : base(component)
        {
        }

        /// <summary>A new task of the composed one (a copy of its component).</summary>
        public TaskItem(ITask composer)
            : this(CopyComponent(((ScheduleComponent)composer).Component))
        {
        }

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
