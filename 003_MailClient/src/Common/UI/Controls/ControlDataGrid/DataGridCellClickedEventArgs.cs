using System;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>A cell clicked: its column and its row's object.</summary>
    public class DataGridCellClickedEventArgs : EventArgs
    {
        public DataGridCellClickedEventArgs(DataGridColumn column, object boundObject)
        {
            Column = column;
            BoundObject = boundObject;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }
    }
}
