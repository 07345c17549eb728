namespace MailClient.Storage.Application.Event
{
    /// <summary>What the store keeps of an event or a task beside its component: its ids.</summary>
    public class EventItemRecord
    {
        private readonly EventItem item;

        public EventItemRecord(EventItem item)
        {
            this.item = item;
        }

        /// <summary>Numbers the item while it is in a folder; 0 while it is in none.</summary>
        public long Oid { get; internal set; }

        /// <summary>Names the item (with its series) in every calendar: its UID.</summary>
        public string UniqueId => item.Uid;
    }
}
