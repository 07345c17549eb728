using System.Collections.Generic;
using System.Linq;

namespace MailClient.Storage.Query
{
    /// <summary>The order items are read in: by each of its fields in turn.</summary>
    public class OrderModifier
    {
        public OrderModifier(SortField[] sortFields)
        {
            SortFields = sortFields;
        }

        public SortField[] SortFields { get; }

        /// <summary>The items in this order (stable for equal keys).</summary>
        public IEnumerable<T> Apply<T>(IEnumerable<T> items) => items.OrderBy(i => i, Comparer<T>.Create((x, y) => SortField.Compare(SortFields, x, y)));
    }
}
