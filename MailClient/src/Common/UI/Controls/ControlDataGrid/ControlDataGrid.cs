/*
 * Turns a DataGridView into a read-only list bound to objects: SetDataSource stores a source and
 * an optional grouping, and Reload rebuilds every row from them, tagging each row with its object
 * or a GroupHeader. Cell texts come from the column's Binding property or CellNeedText; images,
 * tooltips and highlight words come from their own events. BeginUpdate and EndUpdate nest, holding
 * rebuilds back until the outermost EndUpdate, which rebuilds once. OnCellPainting takes over cell
 * drawing so DrawCell handlers can draw, images appear and words get marked, while group header
 * rows keep the base painting and are skipped by hover and double-click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Collections;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// A read-only grid of objects, one row each, over the standard DataGridView: its columns
    /// (DataGridColumn) show the objects' properties. Rows can stand in groups under headers, follow
    /// the list they come from, and mark words in their text.
    /// </summary>
    public partial class ControlDataGrid : DataGridView
    {
        public enum ToolTipMode
        {
            /// <summary>A cell's text, when it doesn't fit.</summary>
            Auto,
            /// <summary>What CellNeedToolTip gives.</summary>
            Custom,
            /// <summary>
            /// ShowCellToolTips is turned off.
            /// </summary>
            None
        }

        public enum GridStyleFormat
        {
            /// <summary>
            /// No cell borders.
            /// </summary>
            None,
            /// <summary>A line under each row.</summary>
            Rows,
            /// <summary>A line around each cell.</summary>
            Single
        }

        public enum EditableModeType
        {
            /// <summary>
            /// The only value, so setting EditableMode always makes the grid read-only.
            /// </summary>
            NotEditable
        }

        /// <summary>The object of a group header row.</summary>
        private sealed class GroupHeader
        {
            public string Text;
        }

        /// <summary>
        /// Each column's highlight words, asked for on the column's first paint and kept until
        /// RefreshHighlightWord empties the cache.
        /// </summary>
        private readonly Dictionary<DataGridColumn, string[]> highlightWords = new Dictionary<DataGridColumn, string[]>();
        /// <summary>
        /// Produces a fresh snapshot of the bound list's items on each reload.
        /// </summary>
        private Func<IEnumerable<object>> source;
        /// <summary>
        /// Header text for an item; when set, GroupByColumn is not used.
        /// </summary>
        private Func<object, string> groupBy;
        /// <summary>
        /// Detaches the handler from the current list; called before binding another list and on
        /// dispose.
        /// </summary>
        private Action unsubscribe;
        /// <summary>
        /// BeginUpdate nesting depth; while above zero, Reload does nothing.
        /// </summary>
        private int updateCount;
        private ToolTipMode tooltipMode;
        private GridStyleFormat gridStyle;
        private DataGridColumnCollection columnCollection;
        /// <summary>
        /// True while FillRows runs, so the selection changes it causes raise no SelectionChanged.
        /// </summary>
        private bool reloading;

        public ControlDataGrid()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
            // Goes through the GridStyle setter so the cell border style matches None from the
            // start.
            GridStyle = GridStyleFormat.None;
        }

        public event EventHandler<DrawDataGridCellEventArgs> DrawCell;

        /// <summary>Asks the DrawCell handlers to draw a cell drawn outside the grid (a combo box that paints its items as the grid's rows).</summary>
        internal void RaiseDrawCell(DrawDataGridCellEventArgs e)
        {
            DrawCell?.Invoke(this, e);
        }

        /// <summary>The grid's columns, as DataGridColumns.</summary>
        public new DataGridColumnCollection Columns => columnCollection ??= new DataGridColumnCollection(base.Columns);

        /// <summary>Asks for the text of a cell of a column with UseCustomBinding.</summary>
        public event EventHandler<DataGridCellNeedValueEventArgs> CellNeedText;

        /// <summary>Whether the grid's corners are rounded.</summary>
        public bool AllowRoundedCorners
        {
            get;
            set
            {
                field = value;
                // The region is rebuilt at once, and again on every resize.
                UpdateRegion();
            }
        }

        /// <summary>Whether the selection is drawn as in a focused grid while the grid has no focus.</summary>
        public bool FakeFocused
        {
            get;
            set
            {
                field = value;
                // Selection colors are recomputed now, not only at the next focus change.
                UpdateSelectionColors();
            }
        }

        /// <summary>None: the grid keeps its sizes when its window is scaled (to its font or screen).</summary>
        public AutoScaleMode AutoScaleMode { get; set; } = AutoScaleMode.Inherit;

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // None skips the base scaling entirely; any other mode scales as usual.
            if (AutoScaleMode != AutoScaleMode.None)
                base.ScaleControl(factor, specified);
        }

        /// <summary>Whether the focused cell has a dotted frame.</summary>
        public bool ShowFocusRectangle { get; set; } = true;

        /// <summary>Whether every other row is shaded.</summary>
        public bool UseOddItemBackColor
        {
            // Shading counts as on whenever an alternating back color is set, whatever set it.
            get => !AlternatingRowsDefaultCellStyle.BackColor.IsEmpty;
            set => AlternatingRowsDefaultCellStyle.BackColor = value ? SystemColors.ControlLight : Color.Empty;
        }

        /// <summary>NotEditable: the cells can't be edited.</summary>
        public EditableModeType EditableMode
        {
            get;
            set
            {
                field = value;
                ReadOnly = value == EditableModeType.NotEditable;
            }
        }

        /// <summary>The height of a row at 96 DPI.</summary>
        public int CurrentRowHeightUnscaled => (int)Math.Round(RowTemplate.Height / ScaleUtils.GetScaleFactor(this).Height);

        public event EventHandler<DataGridCellNeedValueEventArgs> CellNeedImage;

        /// <summary>
        /// Not raised for group header rows or the column header row.
        /// </summary>
        public event EventHandler<DataGridCellClickedEventArgs> CellDoubleClicked;

        /// <summary>
        /// Raised only in Custom tooltip mode.
        /// </summary>
        public event EventHandler<DataGridNeedToolTipEventArgs> CellNeedToolTip;

        /// <summary>
        /// Raised at most once per column until RefreshHighlightWord.
        /// </summary>
        public event EventHandler<DataGridColumnNeedHighlightWordEventArgs> ColumnNeedHighlightWord;

        /// <summary>The row under the mouse becomes the selected one.</summary>
        public bool HoverSelection { get; set; }

        /// <summary>
        /// When false, header rows are deselected each time the selection changes.
        /// </summary>
        public bool AllowGroupHeaderSelection { get; set; } = true;

        /// <summary>The room around a group header's text.</summary>
        public Padding GroupHeaderSpacing { get; set; } = new Padding(4);

        public bool FullRowSelect
        {
            get => SelectionMode == DataGridViewSelectionMode.FullRowSelect;
            // Turning it off gives cell selection, not whatever mode was set before.
            set => SelectionMode = value ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
        }

        public bool ShowColumnHeader
        {
            get => ColumnHeadersVisible;
            set => ColumnHeadersVisible = value;
        }

        /// <summary>The columns share the grid's width by their widths, less those of fixed width.</summary>
        public bool AutomaticallyResizeColumnsToFit
        {
            get => AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill;
            // Turning it off gives no auto-sizing, not the mode set before.
            set => AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
        }

        public ToolTipMode ContentTooltipMode
        {
            get => tooltipMode;
            set
            {
                tooltipMode = value;
                // Custom still needs ShowCellToolTips, so only None turns grid tooltips off.
                ShowCellToolTips = value != ToolTipMode.None;
            }
        }

        public GridStyleFormat GridStyle
        {
            get => gridStyle;
            set
            {
                gridStyle = value;
                // Rows gives horizontal lines only, Single full cell borders, anything else none.
                CellBorderStyle = value == GridStyleFormat.Rows ? DataGridViewCellBorderStyle.SingleHorizontal : value == GridStyleFormat.Single ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
            }
        }

        /// <summary>The objects of the selected rows, in row order; setting selects the rows of the objects given.</summary>
        public IEnumerable<object> SelectedItems
        {
            // Header rows are left out, and ToList fixes the result when read, so it stays valid
            // across a reload.
            get => Rows.Cast<DataGridViewRow>().Where(r => r.Selected && r.Tag is not GroupHeader).Select(r => r.Tag).ToList();
            set
            {
                // Matching uses the objects' Equals and GetHashCode; null selects nothing.
                var items = new HashSet<object>(value ?? Enumerable.Empty<object>());
                ClearSelection();
                foreach (DataGridViewRow row in Rows)
                {
                    if (!items.Contains(row.Tag))
                        continue;
                    // The current cell moves to the first visible cell of each matching row not
                    // yet selected, so it ends on the last such row.
                    if (!row.Selected)
                        CurrentCell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                    row.Selected = true;
                }
            }
        }

        public void BeginUpdate()
        {
            // Only the outermost call suspends layout.
            if (updateCount++ == 0)
                SuspendLayout();
        }

        public void EndUpdate()
        {
            // An EndUpdate without a matching BeginUpdate is ignored. Example: Begin, Begin, End,
            // End reloads once, at the second End.
            if (updateCount > 0 && --updateCount == 0)
            {
                Reload();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Shows the list's items, in groups under the headers groupBy gives (none without it), and
        /// follows the items added to and removed from it.
        /// </summary>
        public void SetDataSource<T>(IBindableList<T> list, Func<T, string> groupBy = null)
        {
            // A previously bound list stops notifying this grid.
            unsubscribe?.Invoke();
            EventHandler<NotifyCollectionChangedEventArgs<T>> changed = (sender, e) =>
            {
                // Changes raised off the UI thread go through Marshalling.SafeBeginInvoke rather
                // than rebuilding directly.
                if (InvokeRequired)
                    Marshalling.SafeBeginInvoke(this, Reload);
                else
                    Reload();
            };
            list.CollectionChanged += changed;
            unsubscribe = () => list.CollectionChanged -= changed;
            // Each reload reads the list anew, so it shows the list's current items.
            source = () => list.Cast<object>().ToList();
            // Wrapped to take object; the cast relies on every row object having come from this
            // list.
            this.groupBy = groupBy == null ? null : item => groupBy((T)item);
            Reload();
        }

        /// <summary>Selects the first row of an object.</summary>
        public void SelectFirst()
        {
            // Group headers are skipped; with no object rows nothing is left selected.
            ClearSelection();
            var first = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag is not GroupHeader);
            if (first == null)
                return;
            CurrentCell = first.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            first.Selected = true;
        }

        /// <summary>Asks again for the words to mark (ColumnNeedHighlightWord) and draws the rows anew.</summary>
        public void RefreshHighlightWord()
        {
            // Emptied so the next paint of each column raises ColumnNeedHighlightWord again.
            highlightWords.Clear();
            Invalidate();
        }

        private void Reload()
        {
            // Nothing happens while an update is open, since EndUpdate reloads, or after disposal.
            if (updateCount > 0 || IsDisposed)
                return;
            // The selection is remembered by object, not by row index, since every row is
            // recreated.
            var selected = new HashSet<object>(SelectedItems);
            // The rows are made anew with the same objects selected: SelectionChanged is raised
            // once afterwards, and only when the selection is not what it was.
            reloading = true;
            try
            {
                FillRows(selected);
            }
            finally
            {
                reloading = false;
            }
            // Example: if a selected object has left the list, the sets differ and
            // SelectionChanged is raised once.
            if (!selected.SetEquals(SelectedItems))
                OnSelectionChanged(EventArgs.Empty);
        }

        private void FillRows(HashSet<object> selected)
        {
            subItemRows.Clear();
            // Rows are cleared before any early return, so a grid with no source or no columns
            // ends empty.
            Rows.Clear();
            // Rows come once there are columns to hold them (EndUpdate after the columns are set).
            if (source == null || Columns.Count == 0)
                return;
            if (MultiLine)
                RaiseRefreshMultilineContentPositions();
            var items = source();
            (string Header, IEnumerable<object> Items)[] groups;
            // groupBy takes precedence over GroupByColumn. Groups keep the order in which their
            // keys first appear: items A(x), B(y), C(x) give x: A, C, then y: B. A null key from
            // groupBy gives a group with no header row.
            if (groupBy != null)
                groups = items.GroupBy(groupBy).Select(g => (Header: g.Key, Items: (IEnumerable<object>)g)).ToArray();
            else if (GroupByColumn != null)
                groups = items.GroupBy(item => GetText(GroupByColumn, item) ?? string.Empty).Select(g => (Header: GetGroupTitle(g.Key, g.ToList()), Items: (IEnumerable<object>)g)).ToArray();
            else
                groups = new[] { (Header: (string)null, Items: items) };
            foreach (var group in groups)
            {
                if (group.Header != null)
                    AddHeaderRow(group.Header);
                foreach (var item in group.Items)
                {
                    // One text per grid column, in column order; GetText gives null for image and
                    // non-binding columns, which OnCellPainting draws.
                    int index = Rows.Add(base.Columns.Cast<DataGridViewColumn>().Select(c => GetText(c as DataGridColumn, item)).ToArray());
                    // The tag is how every other member finds a row's object.
                    Rows[index].Tag = item;
                    Rows[index].Selected = selected.Contains(item);
                    // Equals is used, so an object equal to subItemsExpandedItem gets its
                    // sub-rows, not only the same instance.
                    if (subItemsExpandedItem != null && Equals(item, subItemsExpandedItem))
                        AddSubItemRows(item, selected);
                }
            }
        }

        private void AddHeaderRow(string text)
        {
            // The header text goes into the first column that shows text: a plain grid column, or
            // a DataGridColumn drawing text from its binding; with none, the row stays blank.
            var column = base.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c is not DataGridColumn d || (!d.UseBindingImages && d.DisplayMode == DataGridColumn.DisplayModeType.FromBinding));
            int index = Rows.Add();
            var row = Rows[index];
            row.Tag = new GroupHeader { Text = text };
            if (column != null)
                row.Cells[column.Index].Value = text;
            row.DefaultCellStyle.Font = FontCache.CreateFont(Font, FontStyle.Bold);
            row.DefaultCellStyle.Padding = GroupHeaderSpacing;
            // Font height plus vertical spacing plus 4: a 15-pixel font with the default padding
            // of 4 gives 15 + 8 + 4 = 27.
            row.Height = Font.Height + GroupHeaderSpacing.Vertical + 4;
        }

        private static object GetValue(DataGridColumn column, object item)
        {
            // With no binding the item itself is the value, so its ToString becomes the text.
            if (string.IsNullOrEmpty(column?.Binding))
                return item;
            // The property is looked up by name through TypeDescriptor; a name the item lacks
            // gives null rather than an exception.
            return TypeDescriptor.GetProperties(item)[column.Binding]?.GetValue(item);
        }

        internal string GetText(DataGridColumn column, object item)
        {
            // Image and non-binding columns get no text here; OnCellPainting draws them.
            if (column != null && (column.UseBindingImages || column.DisplayMode != DataGridColumn.DisplayModeType.FromBinding))
                return null;
            // A null column, as for a plain grid column, skips both checks and shows the item's
            // ToString.
            if (column != null && column.UseCustomBinding)
            {
                var args = new DataGridCellNeedValueEventArgs(column, item);
                CellNeedText?.Invoke(this, args);
                // With no handler, or no value set, the text is null.
                return args.Value?.ToString();
            }
            return GetValue(column, item)?.ToString();
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            // Suppressed during rebuilding; Reload raises it once afterwards if the selection
            // changed.
            if (reloading)
                return;
            if (!AllowGroupHeaderSelection)
            {
                // Header rows leave the selection before SelectionChanged handlers run.
                foreach (DataGridViewRow row in SelectedRows)
                    if (row.Tag is GroupHeader)
                        row.Selected = false;
            }
            base.OnSelectionChanged(e);
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            // Header rows and an already selected row are ignored, so moving across one row keeps
            // the selection.
            if (HoverSelection && e.RowIndex >= 0 && Rows[e.RowIndex].Tag is not GroupHeader && !Rows[e.RowIndex].Selected)
            {
                ClearSelection();
                Rows[e.RowIndex].Selected = true;
            }
        }

        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
            // Removing Focus from the parts to paint hides the dotted frame.
            if (!ShowFocusRectangle)
                e.PaintParts &= ~DataGridViewPaintParts.Focus;
            base.OnRowPrePaint(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            UpdateSelectionColors();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            UpdateSelectionColors();
        }

        private void UpdateSelectionColors()
        {
            // Focused colors also show while FakeFocused is set; otherwise an unfocused grid shows
            // its selection in ControlLight.
            bool active = ContainsFocus || FakeFocused;
            DefaultCellStyle.SelectionBackColor = active ? SystemColors.Highlight : SystemColors.ControlLight;
            DefaultCellStyle.SelectionForeColor = active ? SystemColors.HighlightText : SystemColors.ControlText;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        private void UpdateRegion()
        {
            // A zero size has no room for arcs, so the region is dropped, as when rounding is off.
            if (!AllowRoundedCorners || Width <= 0 || Height <= 0)
            {
                Region = null;
                return;
            }
            // Arc diameter is 8 pixels at 96 DPI, scaled to the screen; the four quarter arcs are
            // the corners, clockwise from top-left.
            int d = ScaleUtils.Scale(this, 8);
            using var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(Width - d, 0, d, d, 270, 90);
            path.AddArc(Width - d, Height - d, d, d, 0, 90);
            path.AddArc(0, Height - d, d, d, 90, 90);
            path.CloseFigure();
            Region = new Region(path);
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            // A negative column index, as on a row header, passes a null column.
            if (e.RowIndex >= 0 && Rows[e.RowIndex].Tag is not GroupHeader)
                CellDoubleClicked?.Invoke(this, new DataGridCellClickedEventArgs(e.ColumnIndex >= 0 ? ColumnFor(e.RowIndex, e.ColumnIndex) : null, Rows[e.RowIndex].Tag));
        }

        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            base.OnCellToolTipTextNeeded(e);
            // Only in Custom mode; Auto keeps the base grid's own tooltip for text that doesn't
            // fit.
            if (tooltipMode != ToolTipMode.Custom || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var args = new DataGridNeedToolTipEventArgs(ColumnFor(e.RowIndex, e.ColumnIndex), Rows[e.RowIndex].Tag);
            CellNeedToolTip?.Invoke(this, args);
            // Any action other than Show gives an empty tooltip.
            e.ToolTipText = args.Action == CustomToolTipAction.Show ? args.Text : string.Empty;
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            // Header cells, cells already handled and columns that aren't DataGridColumns keep the
            // base painting.
            if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0 || ColumnFor(e.RowIndex, e.ColumnIndex) is not DataGridColumn column)
                return;
            var row = Rows[e.RowIndex];
            if (row.Tag is GroupHeader)
                return;
            if (MultiLine)
            {
                // The row's content is drawn over the whole row once its cells are painted (OnRowPostPaint).
                bool rowSelected = (e.State & DataGridViewElementStates.Selected) != 0;
                // Only the background is drawn here, selected or not, and the cell is marked
                // handled so the base draws no text under the row content.
                using (var rowBack = new SolidBrush(rowSelected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                    e.Graphics.FillRectangle(rowBack, e.CellBounds);
                e.Handled = true;
                return;
            }
            // Columns with AllowSelection off paint as unselected even in a selected row.
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0 && column.AllowSelection;
            using var back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor);
            var padding = e.CellStyle.Padding;
            // The content area inside the cell's padding: bounds of 100×20 with padding 4 on every
            // side give 92×12 at (x+4, y+4).
            var client = new Rectangle(e.CellBounds.X + padding.Left, e.CellBounds.Y + padding.Top, e.CellBounds.Width - padding.Horizontal, e.CellBounds.Height - padding.Vertical);
            // Spans all visible columns from the grid's left edge, for handlers that draw across
            // the whole row.
            var rowBounds = new Rectangle(0, e.CellBounds.Y, Columns.GetColumnsWidth(DataGridViewElementStates.Visible), e.CellBounds.Height);
            var args = new DrawDataGridCellEventArgs(column, row.Tag, e.Graphics, e.CellBounds, client, rowBounds, back, e.CellStyle.Font, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor);
            DrawCell?.Invoke(this, args);
            // A handler that sets Handled has drawn the whole cell.
            if (args.Handled)
            {
                e.Handled = true;
                return;
            }
            // For these cells: background, then border, then the picture from the binding or
            // CellNeedImage, aligned in the content area; a cell without an image stays blank.
            if (column.UseBindingImages || column.DisplayMode != DataGridColumn.DisplayModeType.FromBinding)
            {
                e.Graphics.FillRectangle(back, e.CellBounds);
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                if (column.UseBindingImages && GetImage(column, row.Tag) is Image image)
                    e.Graphics.DrawImage(image, Align(client, image.Size, e.CellStyle.Alignment));
                e.Handled = true;
                return;
            }
            var words = GetHighlightWords(column);
            string text = e.FormattedValue as string;
            // With no words to mark, the base grid paints the text as usual.
            if (words == null || words.Length == 0 || string.IsNullOrEmpty(text))
                return;
            // The background and selection go first, then the marks, then the text on top, so the
            // marks sit behind the letters.
            e.PaintBackground(e.CellBounds, selected);
            var flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            using (var mark = new SolidBrush(Color.FromArgb(120, Color.Gold)))
            {
                foreach (var word in words.Where(w => !string.IsNullOrEmpty(w)))
                {
                    // Only the first match of each word is marked, ignoring case by the current
                    // culture: in "Meeting notes" the word "note" is marked from index 8.
                    int at = text.IndexOf(word, StringComparison.CurrentCultureIgnoreCase);
                    if (at < 0)
                        continue;
                    // The offset is the measured width of the text before the match, using the
                    // same flags as the drawn text so the two line up.
                    int x = at == 0 ? 0 : TextRenderer.MeasureText(e.Graphics, text.Substring(0, at), e.CellStyle.Font, client.Size, flags).Width;
                    int width = TextRenderer.MeasureText(e.Graphics, text.Substring(at, word.Length), e.CellStyle.Font, client.Size, flags).Width;
                    // Marks are inset 2 pixels from the top and bottom of the content area.
                    e.Graphics.FillRectangle(mark, client.X + x, client.Y + 2, width, client.Height - 4);
                }
            }
            // Drawn left-aligned and vertically centered on one line, with an ellipsis when too
            // long; the cell's alignment is not applied.
            TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, client, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, flags | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        internal Image GetImage(DataGridColumn column, object item)
        {
            // A bound column reads its image from the property, and anything else comes from
            // CellNeedImage; a value that isn't an Image gives null.
            if (!string.IsNullOrEmpty(column.Binding))
                return GetValue(column, item) as Image;
            var args = new DataGridCellNeedValueEventArgs(column, item);
            CellNeedImage?.Invoke(this, args);
            return args.Value as Image;
        }

        private string[] GetHighlightWords(DataGridColumn column)
        {
            // With no handler, nothing is marked and nothing is cached.
            if (ColumnNeedHighlightWord == null)
                return null;
            if (!highlightWords.TryGetValue(column, out var words))
            {
                var args = new DataGridColumnNeedHighlightWordEventArgs(column);
                ColumnNeedHighlightWord(this, args);
                // A null answer is cached too, so the event isn't asked again until
                // RefreshHighlightWord.
                highlightWords[column] = words = args.HighlightWords;
            }
            return words;
        }

        private static Rectangle Align(Rectangle bounds, Size size, DataGridViewContentAlignment alignment)
        {
            int value = (int)alignment;
            // DataGridViewContentAlignment values are 1, 2 and 4 for the top row, times 16 for
            // middle and 256 for bottom; 0x111 catches every Left and 0x222 every Center, giving
            // column 0 or 1, and 2 otherwise.
            int column = (value & 0x111) != 0 ? 0 : (value & 0x222) != 0 ? 1 : 2;
            int row = value < 16 ? 0 : value < 256 ? 1 : 2;
            // Column and row count halves of the free space: a 16×16 image in a 40×20 area with
            // MiddleCenter (32) gets column 1 and row 1, so it sits 12 pixels right and 2 pixels
            // down.
            return new Rectangle(bounds.X + (bounds.Width - size.Width) * column / 2, bounds.Y + (bounds.Height - size.Height) * row / 2, size.Width, size.Height);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching from the bound list stops it from reaching this grid through its handler.
            if (disposing)
                unsubscribe?.Invoke();
            base.Dispose(disposing);
        }
    }
}
