using System.Collections.Generic;
using System.Threading;
using MailClient.Collections;
using MailClient.Schedule;

namespace MailClient.Storage.Application.Event
{
    /// <summary>
    /// The events and tasks of a folder. Each change (Add, Remove, Move, AddRange) of a folder kept
    /// in the store is saved to it at once.
    /// </summary>
    public class EventItemCollection : BindableList<EventItem>
    {
        private readonly Folder folder;
        private bool saving = true;

        public EventItemCollection(Folder folder)
        {
            this.folder = folder;
        }

        /// <summary>True while the folder is in its store (not while the store loads it).</summary>
        private bool Stored => saving && folder.Store != null && folder.Store.Folders.Contains(folder);

        private static long lastOid;

        protected override void InsertItem(int index, EventItem item)
        {
            item.Folder = folder;
            item.DataObject.Oid = System.Threading.Interlocked.Increment(ref lastOid);
            base.InsertItem(index, item);
            if (Stored)
                folder.Store.Save(folder);
            if (Stored)
                ItemsChanged?.Invoke(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.DataObject.Oid = 0;
            if (Stored)
                folder.Store.Save(folder);
            if (Stored)
                ItemsChanged?.Invoke(item);
        }

        /// <summary>Raised after an item came or went in a folder of the store (the reminders follow it).</summary>
        public static event System.Action<IScheduleObject> ItemsChanged;

        /// <summary>Raises ItemsChanged for an item changed in place.</summary>
        internal static void OnItemChanged(IScheduleObject item) => ItemsChanged?.Invoke(item);

        public void AddRange(IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            saving = false;
            try
            {
                foreach (var item in items)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    Add(item);
                }
            }
            finally
            {
                saving = true;
            }
            folder.Store?.Save(folder);
            if (Stored)
                ItemsChanged?.Invoke(null);
        }

        /// <summary>Puts the item in the target folder (out of this one).</summary>
        public void Move(EventItem item, Folder target)
        {
            Remove(item);
            target.EventItems.Add(item);
        }
    }
}
