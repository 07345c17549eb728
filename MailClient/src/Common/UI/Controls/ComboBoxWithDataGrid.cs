using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI.Controls.ControlDataGrid;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// A combo box of fixed choices (the user picks one of its Items, types none). With
    /// UseDatagridForPaint it paints each item as a row of its DataGrid's columns.
    /// </summary>
    public class ComboBoxWithDataGrid : ComboBox
    {
        public ComboBoxWithDataGrid()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DataGrid = new ComboBoxDataGrid(this);
        }

        /// <summary>The columns and handlers the items are painted with when UseDatagridForPaint is set.</summary>
        public ComboBoxDataGrid DataGrid { get; }

        /// <summary>Paint the items as rows of DataGrid (else as the standard combo box does).</summary>
        public bool UseDatagridForPaint
        {
            get => DrawMode == DrawMode.OwnerDrawFixed;
            set => DrawMode = value ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
        }

        /// <summary>Text that doesn't fit its cell ends in an ellipsis.</summary>
        public bool TextEllipsis { get; set; } = true;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (!UseDatagridForPaint || e.Index < 0 || e.Index >= Items.Count)
            {
                base.OnDrawItem(e);
                return;
            }
            object item = Items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) != 0;
            Color textColor = selected ? SystemColors.HighlightText : ForeColor;
            using var back = new SolidBrush(selected ? SystemColors.Highlight : BackColor);
            e.Graphics.FillRectangle(back, e.Bounds);
            var rowBounds = e.Bounds;
            int x = e.Bounds.X;
            var columns = DataGrid.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                if (!column.Visible)
                    continue;
                // The last column takes what the others leave.
                int width = i == columns.Count - 1 ? e.Bounds.Right - x : Math.Min(column.Width, e.Bounds.Right - x);
                if (width <= 0)
                    break;
                var bounds = new Rectangle(x, e.Bounds.Y, width, e.Bounds.Height);
                var client = new Rectangle(bounds.X + Padding.Left, bounds.Y, Math.Max(0, bounds.Width - Padding.Horizontal), bounds.Height);
                x += width;
                var args = new DrawDataGridCellEventArgs(column, item, e.Graphics, bounds, client, rowBounds, back, Font, textColor);
                DataGrid.RaiseDrawCell(args);
                if (args.Handled)
                    continue;
                string text = DataGrid.GetText(column, item);
                if (string.IsNullOrEmpty(text))
                    continue;
                var flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
                if (TextEllipsis)
                    flags |= TextFormatFlags.EndEllipsis;
                TextRenderer.DrawText(e.Graphics, text, Font, client, textColor, flags);
            }
            if ((e.State & DrawItemState.Focus) != 0 && (e.State & DrawItemState.NoFocusRect) == 0)
                e.DrawFocusRectangle();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DataGrid.Dispose();
            base.Dispose(disposing);
        }
    }
}
