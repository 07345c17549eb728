/*
 * Keeps a sorted, lock-guarded list of one folder's chat messages. The list is seeded from the
 * source collection and then kept current from the static IMHistory.MessagesChanged event. Each
 * history change is applied to the list under the lock, and the removals and additions are then
 * raised as separate CollectionChanged events. Readers take the same lock, and enumeration works
 * on a copy. Dispose must be called to unsubscribe from the static event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using MailClient.Collections;
using MailClient.Storage.Application.IM;

namespace MailClient.Storage.Views
{
    /// <summary>
    /// The chat messages of a folder, oldest first; the messages kept in or taken out of its
    /// account's history that are the folder's are added or removed and told (Add, Remove) on the
    /// dispatcher's thread.
    /// </summary>
    public class ChatMessageView : ICollectionView<IMMessage>
    {
        private readonly ChatMessageItemCollection source;
        private readonly IUIDispatcher dispatcher;
        /// <summary>
        /// Guarded by locking the list itself. Every reader and the change handler take this lock.
        /// </summary>
        private readonly List<IMMessage> items;

        public ChatMessageView(ChatMessageItemCollection source, IUIDispatcher dispatcher)
        {
            this.source = source;
            this.dispatcher = dispatcher;
            // The snapshot is taken as it comes from the source. It is sorted by Time only after
            // the first history change.
            items = source.ToList();
            // A static event holds a reference to this view until Dispose removes the handler.
            IMHistory.MessagesChanged += History_MessagesChanged;
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<IMMessage>> CollectionChanged;

        public int Count
        {
            get
            {
                lock (items)
                    return items.Count;
            }
        }

        public IMMessage this[int index]
        {
            get
            {
                lock (items)
                    return items[index];
            }
        }

        public int IndexOf(IMMessage item)
        {
            lock (items)
                return items.IndexOf(item);
        }

        public IEnumerator<IMMessage> GetEnumerator()
        {
            // The copy is made under the lock, so a history change during a caller's foreach does
            // not break the enumeration.
            lock (items)
                return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            IMHistory.MessagesChanged -= History_MessagesChanged;
        }

        private void History_MessagesChanged(object sender, NotifyCollectionChangedEventArgs<IMMessage> e)
        {
            List<IMMessage> added, removed;
            lock (items)
            {
                // Only new messages the source collection contains, that is, messages of this
                // folder, are taken.
                added = (e.NewItems ?? Array.Empty<IMMessage>()).Where(source.Contains).ToList();
                // Old messages are matched by account, channel and unique id rather than by
                // reference, so another instance of the same stored message is still found.
                removed = items.Where(m => (e.OldItems ?? Array.Empty<IMMessage>()).Any(o => o.AccountId == m.AccountId && o.ChannelUin == m.ChannelUin && o.UniqueId == m.UniqueId)).ToList();
                items.RemoveAll(removed.Contains);
                items.AddRange(added);
                // The list is re-sorted after each change to keep oldest-first order.
                items.Sort((a, b) => a.Time.CompareTo(b.Time));
            }
            // Events are raised after the lock is released. Removals are told before additions.
            if (removed.Count > 0)
                Notify(new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Remove, null, removed));
            if (added.Count > 0)
                Notify(new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Add, added, null));
        }

        /// <summary>Tells the change on the dispatcher's thread (at once when on it already, or without a dispatcher).</summary>
        private void Notify(NotifyCollectionChangedEventArgs<IMMessage> e)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
                CollectionChanged?.Invoke(this, e);
            else
                dispatcher.Dispatch(new Action(() => CollectionChanged?.Invoke(this, e)));
        }
    }
}
