using System;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Asks, when the grid's multi-line layout changes, where each column's content goes in a row
    /// (DataGridColumn.MultiLineContentPosition), with the room at the row's sides and the height
    /// of a line.
    /// </summary>
    public class DataGridRefreshMultilineContentPositionsEventArgs : EventArgs
    {
        public DataGridRefreshMultilineContentPositionsEventArgs(int horizontalMargin, int lineHeight)
        {
            HorizontalMargin = horizontalMargin;
            LineHeight = lineHeight;
        }

        public int HorizontalMargin { get; }

        public int LineHeight { get; }
    }
}
