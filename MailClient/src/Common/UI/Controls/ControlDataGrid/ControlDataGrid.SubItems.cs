using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// The grid's expanded rows (an item's sub-items shown under it, through SubItemsColumns),
    /// its groups by a column, its multi-line layout (each row several lines, each column's content
    /// where its MultiLineContentPosition says), and the clicks and colours it asks its owner for.
    /// </summary>
    public partial class ControlDataGrid
    {
        private readonly HashSet<DataGridViewRow> subItemRows = new HashSet<DataGridViewRow>();
        private object subItemsExpandedItem;
        private bool multiLine;
        private int singleLineRowHeight = -1;

        /// <summary>Asks for the title of a group of rows grouped by GroupByColumn.</summary>
        public event EventHandler<DataGridNeedGroupTitleEventArgs> NeedGroupTitle;

        /// <summary>Asks for the colour of a cell's text; it comes with the grid's own.</summary>
        public event EventHandler<DataGridCellNeedColorEventArgs> CellNeedForegroundColor;

        /// <summary>A cell of an object's row clicked with the mouse.</summary>
        public event EventHandler<DataGridCellClickedEventArgs> CellClicked;

        /// <summary>Asks, when the multi-line layout changes, where each column's content goes in a row.</summary>
        public event EventHandler<DataGridRefreshMultilineContentPositionsEventArgs> RefreshMultilineContentPositions;

        /// <summary>Rows stand in groups of the same text in this column, under the titles NeedGroupTitle gives; none: no groups.</summary>
        public DataGridColumn GroupByColumn { get; set; }

        /// <summary>The columns the sub-item rows are shown with, one for each of Columns, in the same order.</summary>
        public List<DataGridColumn> SubItemsColumns { get; } = new List<DataGridColumn>();

        /// <summary>The property of an expanded row's object that lists its sub-items (a conversation's MailItems).</summary>
        public string SubItemsBinding { get; set; } = "MailItems";

        /// <summary>The bool property of a sub-item that, when true, shows its row in bold.</summary>
        public string SubItemsBindingFontSelectionProperty { get; set; }

        /// <summary>The object whose row is expanded (its sub-items shown under it); null for none.</summary>
        public object SubItemsExpandedItem
        {
            get => subItemsExpandedItem;
            set
            {
                subItemsExpandedItem = value;
                Reload();
            }
        }

        /// <summary>The index of the expanded row; -1 when none is.</summary>
        public int SubItemsExpandedItemRow
        {
            get
            {
                if (subItemsExpandedItem == null)
                    return -1;
                var row = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !subItemRows.Contains(r) && Equals(r.Tag, subItemsExpandedItem));
                return row?.Index ?? -1;
            }
        }

        /// <summary>The object of the current row; setting makes its row the current one.</summary>
        public object FocusedItem
        {
            get => CurrentRow?.Tag is GroupHeader ? null : CurrentRow?.Tag;
            set
            {
                var row = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.Tag, value));
                var cell = row?.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null)
                    CurrentCell = cell;
            }
        }

        /// <summary>Each row several lines high, its columns' contents placed by their MultiLineContentPosition.</summary>
        public bool MultiLine
        {
            get => multiLine;
            set
            {
                if (singleLineRowHeight < 0)
                    singleLineRowHeight = RowTemplate.Height;
                multiLine = value;
                RowTemplate.Height = value ? MultilineLineHeight * 3 + ScaleUtils.Scale(this, 8) : singleLineRowHeight;
                Reload();
            }
        }

        /// <summary>The height of a line of a multi-line row.</summary>
        public int MultilineLineHeight => Font.Height + ScaleUtils.Scale(this, 2);

        /// <summary>The text a date cell shows: the time for today, else the date and time.</summary>
        public string GetDateTimeCellText(DataGridColumn column, DateTime date)
        {
            if (date == DateTime.MinValue)
                return string.Empty;
            return date.Date == DateTime.Today ? date.ToShortTimeString() : date.ToShortDateString() + " " + date.ToShortTimeString();
        }

        /// <summary>
        /// Where the column's content is drawn in the row of a multi-line grid: on its line, after
        /// the columns before it in its line's order (from the left, or from the right when it is
        /// aligned right), as wide as it says or the room left, less its padding.
        /// </summary>
        public Rectangle GetMultilineCellBoundaries(DataGridColumn column, int rowIndex, Rectangle rowBounds, bool forText, Graphics graphics)
        {
            var position = column?.MultiLineContentPosition;
            if (position == null)
                return Rectangle.Empty;
            int lineHeight = MultilineLineHeight;
            var sameLine = PositionedColumns(column.IsSubItemColumn).Where(c => c.MultiLineContentPosition.Line == position.Line).ToList();
            int Span(DataGridColumn c) => ScaleUtils.Scale(this, c.MultiLineContentPosition.Width == 0 ? 0 : c.MultiLineContentPosition.Width) + c.MultiLineContentPosition.Padding.Horizontal;
            int rightReserved = sameLine.Where(c => c.MultiLineContentPosition.AlignRight).Sum(Span);
            int y = rowBounds.Y + position.Line * lineHeight + position.Padding.Top;
            int height = lineHeight - position.Padding.Vertical + (position.Line == 0 ? ScaleUtils.Scale(this, 4) : 0);
            if (position.AlignRight)
            {
                int right = rowBounds.Right - sameLine.Where(c => c.MultiLineContentPosition.AlignRight && c.MultiLineContentPosition.Order < position.Order).Sum(Span) - position.Padding.Right;
                int width = position.Width > 0 ? ScaleUtils.Scale(this, position.Width) : rowBounds.Width / 4;
                return new Rectangle(right - width, y, width, Math.Max(0, height));
            }
            int left = rowBounds.X + sameLine.Where(c => !c.MultiLineContentPosition.AlignRight && c.MultiLineContentPosition.Order < position.Order).Sum(Span) + position.Padding.Left;
            int fill = position.Width > 0 ? ScaleUtils.Scale(this, position.Width) : rowBounds.Right - rightReserved - position.Padding.Right - left;
            return new Rectangle(left, y, Math.Max(0, fill), Math.Max(0, height));
        }

        private IEnumerable<DataGridColumn> PositionedColumns(bool subItems)
        {
            var columns = subItems ? SubItemsColumns : Columns.OfType<DataGridColumn>();
            return columns.Where(c => c.MultiLineContentPosition != null);
        }

        /// <summary>The column a cell of the row is shown with: its sub-items column for a sub-item row.</summary>
        private DataGridColumn ColumnFor(int rowIndex, int columnIndex)
        {
            if (rowIndex >= 0 && subItemRows.Contains(Rows[rowIndex]) && columnIndex < SubItemsColumns.Count)
                return SubItemsColumns[columnIndex];
            return Columns[columnIndex] as DataGridColumn;
        }

        private string GetGroupTitle(string key, IList<object> group)
        {
            var args = new DataGridNeedGroupTitleEventArgs(GroupByColumn, group) { Text = key };
            NeedGroupTitle?.Invoke(this, args);
            return args.Text ?? key;
        }

        private void AddSubItemRows(object item, HashSet<object> selected)
        {
            if (string.IsNullOrEmpty(SubItemsBinding) || !(TypeDescriptor.GetProperties(item)[SubItemsBinding]?.GetValue(item) is IEnumerable subItems))
                return;
            foreach (var subItem in subItems.Cast<object>().ToList())
            {
                var cells = base.Columns.Cast<DataGridViewColumn>().Select(c => GetText(c.Index < SubItemsColumns.Count ? SubItemsColumns[c.Index] : c as DataGridColumn, subItem)).ToArray();
                int index = Rows.Add(cells);
                var row = Rows[index];
                row.Tag = subItem;
                subItemRows.Add(row);
                row.Selected = selected.Contains(subItem);
                if (!string.IsNullOrEmpty(SubItemsBindingFontSelectionProperty) && TypeDescriptor.GetProperties(subItem)[SubItemsBindingFontSelectionProperty]?.GetValue(subItem) is true)
                    row.DefaultCellStyle.Font = FontCache.CreateFont(Font, FontStyle.Bold);
            }
        }

        private void RaiseRefreshMultilineContentPositions()
        {
            RefreshMultilineContentPositions?.Invoke(this, new DataGridRefreshMultilineContentPositionsEventArgs(ScaleUtils.Scale(this, 4), MultilineLineHeight));
        }

        private Color GetForeColor(int rowIndex, DataGridColumn column, object item, Color color)
        {
            if (CellNeedForegroundColor == null)
                return color;
            var args = new DataGridCellNeedColorEventArgs(rowIndex, column, item, color);
            CellNeedForegroundColor(this, args);
            return args.Color;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || Rows[e.RowIndex].Tag is GroupHeader)
                return;
            var column = ColumnFor(e.RowIndex, e.ColumnIndex);
            if (column != null)
                e.CellStyle.ForeColor = GetForeColor(e.RowIndex, column, Rows[e.RowIndex].Tag, e.CellStyle.ForeColor);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var column = Columns.FirstOrDefault(c => c.UseLetterLookup && c.Visible);
            if (e.Handled || column == null || !char.IsLetterOrDigit(e.KeyChar) || Rows.Count == 0)
                return;
            int start = CurrentRow?.Index ?? -1;
            for (int i = 1; i <= Rows.Count; i++)
            {
                var row = Rows[(start + i + Rows.Count) % Rows.Count];
                if (row.Tag is GroupHeader)
                    continue;
                string text = GetText(ColumnFor(row.Index, column.Index), row.Tag);
                if (text != null && text.StartsWith(e.KeyChar.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    ClearSelection();
                    CurrentCell = row.Cells[column.Index];
                    row.Selected = true;
                    e.Handled = true;
                    return;
                }
            }
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (e.RowIndex < 0 || Rows[e.RowIndex].Tag is GroupHeader)
                return;
            var column = e.ColumnIndex >= 0 ? ColumnFor(e.RowIndex, e.ColumnIndex) : null;
            var cellBounds = e.ColumnIndex >= 0 ? GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false) : Rectangle.Empty;
            var rowBounds = GetRowDisplayRectangle(e.RowIndex, false);
            CellClicked?.Invoke(this, new DataGridCellClickedEventArgs(column, Rows[e.RowIndex].Tag, e.RowIndex, e.Button, cellBounds, new Point(e.X, e.Y), rowBounds));
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (!multiLine || e.RowIndex < 0 || Rows[e.RowIndex].Tag is GroupHeader)
                return;
            var row = Rows[e.RowIndex];
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var style = row.InheritedStyle;
            var rowBounds = new Rectangle(e.RowBounds.X, e.RowBounds.Y, Columns.GetColumnsWidth(DataGridViewElementStates.Visible), e.RowBounds.Height);
            using var back = new SolidBrush(selected ? style.SelectionBackColor : style.BackColor);
            foreach (var column in PositionedColumns(subItemRows.Contains(row)))
            {
                var position = column.MultiLineContentPosition;
                var bounds = GetMultilineCellBoundaries(column, e.RowIndex, rowBounds, true, e.Graphics);
                if (bounds.Width <= 0 || bounds.Height <= 0)
                    continue;
                var args = new DrawDataGridCellEventArgs(column, row.Tag, e.Graphics, bounds, bounds, rowBounds, back, style.Font, selected ? style.SelectionForeColor : style.ForeColor);
                DrawCell?.Invoke(this, args);
                if (args.Handled)
                    continue;
                if (column.UseBindingImages)
                {
                    if (GetImage(column, row.Tag) is Image image)
                        e.Graphics.DrawImage(image, new Rectangle(bounds.Location, new Size(Math.Min(image.Width, bounds.Width), Math.Min(image.Height, bounds.Height))));
                    continue;
                }
                string text = GetText(column, row.Tag);
                if (string.IsNullOrEmpty(text))
                    continue;
                var color = selected ? style.SelectionForeColor : GetForeColor(e.RowIndex, column, row.Tag, position.Color);
                var flags = position.TextFlags | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                TextRenderer.DrawText(e.Graphics, text, style.Font ?? Font, bounds, color, flags);
            }
        }
    }
}
