using System;
using System.Collections.Generic;

namespace MailClient.Storage.Query
{
    /// <summary>
    /// One key a list is sorted by: what it is called (Expression), how it is read from an item,
    /// and in which direction.
    /// </summary>
    public class SortField
    {
        public enum SortOrder
        {
            Ascending,
            Descending
        }

        private readonly Func<object, IComparable> key;

        public SortField(string expression, Func<object, IComparable> key, SortOrder sort = SortOrder.Ascending)
        {
            Expression = expression;
            this.key = key;
            Sort = sort;
        }

        /// <summary>Names the key; two fields of the same key have equal expressions.</summary>
        public string Expression { get; }

        public SortOrder Sort { get; }

        /// <summary>The same key in the other direction.</summary>
        public SortField ReverseDirection() => new SortField(Expression, key, Sort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);

        /// <summary>Orders two items by the key in the field's direction (null keys first when ascending).</summary>
        public int Compare(object x, object y)
        {
            int result = Comparer<IComparable>.Default.Compare(key(x), key(y));
            return Sort == SortOrder.Ascending ? result : -result;
        }

        /// <summary>Orders two items by each field in turn.</summary>
        public static int Compare(IEnumerable<SortField> fields, object x, object y)
        {
            foreach (var field in fields)
            {
                int result = field.Compare(x, y);
                if (result != 0)
                    return result;
            }
            return 0;
        }
    }
}
