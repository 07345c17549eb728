/*
 * A Collection<T> that raises one CollectionChanged event after each insert, replace, remove or
 * clear, carrying the new items and the old ones. The event comes after the change is made, so
 * handlers already see the updated list; clearing an empty list raises nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MailClient.Collections
{
    public class BindableList<T> : Collection<T>, IBindableList<T>
    {
        public BindableList()
        {
        }

        /// <summary>A new list holding a copy of the items.</summary>
        public BindableList(IEnumerable<T> items)
            : base(items.ToList())
        {
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(new[] { item }, null));
        }

        protected override void SetItem(int index, T item)
        {
            // Read before replacing, so the event can report the item that left.
            T old = this[index];
            base.SetItem(index, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(new[] { item }, new[] { old }));
        }

        protected override void RemoveItem(int index)
        {
            T old = this[index];
            base.RemoveItem(index);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(null, new[] { old }));
        }

        protected override void ClearItems()
        {
            // Copied before clearing, since the base clear empties the list the event must report.
            var old = this.ToList();
            base.ClearItems();
            if (old.Count > 0)
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(null, old));
        }
    }
}
