using System;
using System.Drawing;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>A cell about to be drawn; a handler that draws it sets Handled.</summary>
    public class DrawDataGridCellEventArgs : EventArgs
    {
        public DrawDataGridCellEventArgs(DataGridColumn column, object boundObject, Graphics graphics, Rectangle bounds, Rectangle clientBounds, Rectangle rowBounds, Brush backBrush, Font font, Color textColor)
        {
            Font = font;
            TextColor = textColor;
            Column = column;
            BoundObject = boundObject;
            Graphics = graphics;
            Bounds = bounds;
            ClientBounds = clientBounds;
            RowBounds = rowBounds;
            BackBrush = backBrush;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public Graphics Graphics { get; }

        /// <summary>The whole cell.</summary>
        public Rectangle Bounds { get; }

        /// <summary>The cell less its padding.</summary>
        public Rectangle ClientBounds { get; }

        public Rectangle RowBounds { get; }

        /// <summary>The cell's background, selected or not.</summary>
        public Brush BackBrush { get; }

        /// <summary>The font of the cell's text.</summary>
        public Font Font { get; }

        /// <summary>The colour of the cell's text, selected or not.</summary>
        public Color TextColor { get; }

        public bool Handled { get; set; }
    }
}
