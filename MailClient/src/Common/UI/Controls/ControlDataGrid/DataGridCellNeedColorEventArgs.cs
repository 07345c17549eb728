using System;
using System.Drawing;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Asks for the colour a cell is drawn in; Color comes with the grid's own.</summary>
    public class DataGridCellNeedColorEventArgs : EventArgs
    {
        public DataGridCellNeedColorEventArgs(int rowIndex, DataGridColumn column, object boundObject, Color color)
        {
            RowIndex = rowIndex;
            Column = column;
            BoundObject = boundObject;
            Color = color;
        }

        public int RowIndex { get; }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public Color Color { get; set; }
    }
}
