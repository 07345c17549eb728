using System;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Asks for the words to mark in a column's text.</summary>
    public class DataGridColumnNeedHighlightWordEventArgs : EventArgs
    {
        public DataGridColumnNeedHighlightWordEventArgs(DataGridColumn column)
        {
            Column = column;
        }

        public DataGridColumn Column { get; }

        public string[] HighlightWords { get; set; }
    }
}
