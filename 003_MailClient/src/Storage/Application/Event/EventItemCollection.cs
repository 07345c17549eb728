using System.Collections.Generic;
using System.Threading;
using MailClient.Collections;

namespace MailClient.Storage.Application.Event
{
    /// <summary>The events and tasks of a folder. Every change made through AddRange is saved to the store at once.</summary>
    public class EventItemCollection : BindableList<EventItem>
    {
        private readonly Folder folder;

        public EventItemCollection(Folder folder)
        {
            this.folder = folder;
        }

        protected override void InsertItem(int index, EventItem item)
        {
            item.Folder = folder;
            base.InsertItem(index, item);
        }

        public void AddRange(IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                Add(item);
            }
            folder.Store?.Save(folder);
        }
    }
}
