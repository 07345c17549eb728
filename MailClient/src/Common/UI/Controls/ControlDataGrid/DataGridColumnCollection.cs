/*
 * Presents a grid's DataGridViewColumnCollection as a collection of DataGridColumn. Every member
 * passes straight through to the wrapped collection, so a change made here is a change to the
 * grid's own columns and the reverse. Columns that are not DataGridColumn stay in the grid but are
 * seen as null by the indexers and are skipped when enumerating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>The columns of a ControlDataGrid, as the grid's own DataGridColumns.</summary>
    public class DataGridColumnCollection : IEnumerable<DataGridColumn>
    {
        /// <summary>
        /// The grid's own collection, not a copy; Count and GetColumnsWidth include columns of
        /// every type.
        /// </summary>
        private readonly DataGridViewColumnCollection columns;

        internal DataGridColumnCollection(DataGridViewColumnCollection columns)
        {
            this.columns = columns;
        }

        public int Count => columns.Count;

        /// <summary>
        /// A column of another type at this index gives null, not an exception.
        /// </summary>
        public DataGridColumn this[int index] => columns[index] as DataGridColumn;

        public DataGridColumn this[string name] => columns[name] as DataGridColumn;

        /// <summary>
        /// Returns the index the grid gave the new column.
        /// </summary>
        public int Add(DataGridColumn column) => columns.Add(column);

        public void Remove(DataGridColumn column) => columns.Remove(column);

        public void Clear() => columns.Clear();

        public bool Contains(string name) => columns.Contains(name);

        public int GetColumnsWidth(DataGridViewElementStates includeFilter) => columns.GetColumnsWidth(includeFilter);

        /// <summary>
        /// OfType drops columns of other types, so the count enumerated can be smaller than Count.
        /// </summary>
        public IEnumerator<DataGridColumn> GetEnumerator() => columns.OfType<DataGridColumn>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
