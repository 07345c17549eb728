/*
 * Carries one request for a cell's content: the column and bound object are fixed when it is made,
 * and the handler answers by setting Value.
 */
using System;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Asks for what a cell shows.</summary>
    public class DataGridCellNeedValueEventArgs : EventArgs
    {
        public DataGridCellNeedValueEventArgs(DataGridColumn column, object boundObject)
        {
            Column = column;
            BoundObject = boundObject;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public object Value { get; set; }
    }
}
