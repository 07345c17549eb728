using System;
using System.Collections.Generic;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Asks for the title of a group of rows, grouped by a column.</summary>
    public class DataGridNeedGroupTitleEventArgs : EventArgs
    {
        public DataGridNeedGroupTitleEventArgs(DataGridColumn column, IList<object> group)
        {
            Column = column;
            Group = group;
        }

        /// <summary>The column the rows are grouped by.</summary>
        public DataGridColumn Column { get; }

        /// <summary>The bound objects of the group's rows, in their order.</summary>
        public IList<object> Group { get; }

        public string Text { get; set; }
    }
}
