using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>A cell clicked: its column and its row's object; for a click of the mouse also its row, button, the cell's and row's bounds and where in the cell it was.</summary>
    public class DataGridCellClickedEventArgs : EventArgs
    {
        public DataGridCellClickedEventArgs(DataGridColumn column, object boundObject)
        {
            Column = column;
            BoundObject = boundObject;
            RowIndex = -1;
        }

        public DataGridCellClickedEventArgs(DataGridColumn column, object boundObject, int rowIndex, MouseButtons mouseButtons, Rectangle bounds, Point location, Rectangle rowBounds)
        {
            Column = column;
            BoundObject = boundObject;
            RowIndex = rowIndex;
            MouseButtons = mouseButtons;
            Bounds = bounds;
            Location = location;
            RowBounds = rowBounds;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public int RowIndex { get; }

        public MouseButtons MouseButtons { get; }

        /// <summary>The cell, in the grid's coordinates.</summary>
        public Rectangle Bounds { get; }

        /// <summary>Where the mouse was, from the cell's top left corner.</summary>
        public Point Location { get; }

        /// <summary>The row, in the grid's coordinates.</summary>
        public Rectangle RowBounds { get; }
    }
}
