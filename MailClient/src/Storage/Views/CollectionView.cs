using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Storage.Application;
using MailClient.Storage.Query;

namespace MailClient.Storage.Views
{
    /// <summary>
    /// A list of items read from the store, sorted by its fields, and read again (told as a
    /// Reset, on the dispatcher's thread) each time the store's mail changes.
    /// </summary>
    public class CollectionView<T> : ICollectionView<T>
    {
        private readonly Func<IEnumerable<T>> source;
        private readonly SortField[] sortFields;
        private readonly IUIDispatcher dispatcher;
        private readonly DataStore store;
        private List<T> items;
        private volatile bool refreshPending;

        public CollectionView(Func<IEnumerable<T>> source, SortField[] sortFields, IUIDispatcher dispatcher, DataStore store)
        {
            this.source = source;
            this.sortFields = sortFields ?? Array.Empty<SortField>();
            this.dispatcher = dispatcher;
            this.store = store;
            items = Read();
            if (store != null)
                store.MailChanged += Store_MailChanged;
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

        public int Count => items.Count;

        public T this[int index] => items[index];

        public int IndexOf(T item) => items.IndexOf(item);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            if (store != null)
                store.MailChanged -= Store_MailChanged;
        }

        private List<T> Read() => new OrderModifier(sortFields).Apply(source()).ToList();

        /// <summary>
        /// With a dispatcher the view is read again once what changed the store has ended (posted
        /// to its thread, several changes at once read once), so that no list is rebound in the
        /// middle of a change it made itself.
        /// </summary>
        private void Store_MailChanged(object sender, EventArgs e)
        {
            if (dispatcher == null)
            {
                Refresh();
                return;
            }
            if (refreshPending)
                return;
            refreshPending = true;
            // A window's control posts it once it has a handle (through the program's invoke
            // window before) and not at all once it is gone.
            if (dispatcher is System.Windows.Forms.Control control)
            {
                if (control.SafeBeginInvokeNoCheck(Refresh) == null)
                    refreshPending = false;
            }
            else
            {
                dispatcher.Dispatch(new Action(Refresh));
            }
        }

        private void Refresh()
        {
            refreshPending = false;
            items = Read();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Reset, null, null));
        }
    }
}
