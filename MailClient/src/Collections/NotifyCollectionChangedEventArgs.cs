using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace MailClient.Collections
{
    /// <summary>
    /// The items added to and removed from a collection; either list may be null.
    /// </summary>
    public class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        /// <summary>The change is told by the lists given: both Replace, new items Add, old items Remove, none Reset.</summary>
        public NotifyCollectionChangedEventArgs(IList<T> newItems, IList<T> oldItems)
            : this(newItems != null ? oldItems != null ? NotifyCollectionChangedAction.Replace : NotifyCollectionChangedAction.Add : oldItems != null ? NotifyCollectionChangedAction.Remove : NotifyCollectionChangedAction.Reset, newItems, oldItems)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<T> newItems, IList<T> oldItems)
        {
            Action = action;
            NewItems = newItems;
            OldItems = oldItems;
        }

        public NotifyCollectionChangedAction Action { get; }

        public IList<T> NewItems { get; }

        public IList<T> OldItems { get; }
    }
}
