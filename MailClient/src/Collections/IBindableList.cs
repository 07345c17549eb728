using System;
using System.Collections.Generic;

namespace MailClient.Collections
{
    /// <summary>
    /// A list that tells of the items added to and removed from it.
    /// </summary>
    public interface IBindableList<T> : IList<T>
    {
        event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;
    }
}
