using System;
using System.Collections.Generic;
using MailClient.Collections;

namespace MailClient.Storage.Views
{
    /// <summary>
    /// The items of a folder as a list shows them: filtered and sorted, and told again
    /// (CollectionChanged) whenever the store changes them.
    /// </summary>
    public interface ICollectionView<T> : IReadOnlyList<T>, IDisposable
    {
        event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

        /// <summary>The item's place in the list; -1 when it is not in it.</summary>
        int IndexOf(T item);
    }
}
