using System;
using System.Collections.Generic;

namespace MailClient.Collections
{
    /// <summary>
    /// The items added to and removed from a collection; either list may be null.
    /// </summary>
    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        public NotifyCollectionChangedEventArgs(IList<T> newItems, IList<T> oldItems)
        {
            NewItems = newItems;
            OldItems = oldItems;
        }

        public IList<T> NewItems { get; }

        public IList<T> OldItems { get; }
    }
}
