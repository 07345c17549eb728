using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>
    /// A text box that asks for suggestions as the user types (OnSuggestionNeeded) and offers them
    /// in a list under it: Up and Down move in the list, Enter, Tab or a click chooses one
    /// (ChooseSuggestion), Escape closes it.
    /// </summary>
    public abstract class ControlSuggestionTextBox<T> : Common.UI.Controls.ControlTextBox.ControlTextBox where T : class
    {
        private const int MaxVisibleRows = 8;

        private readonly BindableList<T> suggestions = new BindableList<T>();
        private SuggestionPopup popup;

        /// <summary>The grid of the suggestions, made on first use (CreateDataGrid).</summary>
        protected ControlDataGrid dataGrid;

        /// <summary>Choosing a suggestion closes the list.</summary>
        protected bool stopSuggestionOnSelection = true;

        public event EventHandler<SuggestionNeededEventArgs> SuggestionNeeded;

        /// <summary>The room left and right of a suggestion's text and picture.</summary>
        public int ImagePadding { get; set; } = 2;

        /// <summary>The colour a suggestion's picture is drawn in (its black turned to this); none keeps it.</summary>
        public Color ImageListTint { get; set; } = Color.Empty;

        /// <summary>The list may be wider than the text box, as its widest text asks.</summary>
        public bool AllowSuggestionWidthExceed { get; set; }

        /// <summary>The suggestions on offer.</summary>
        internal T[] Suggestions => suggestions.ToArray();

        private bool SuggestionsVisible => popup?.Visible == true;

        protected virtual void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
            SuggestionNeeded?.Invoke(this, e);
        }

        /// <summary>Offers the suggestions, the first one selected; none closes the list.</summary>
        public virtual void SetSuggestions(T[] items)
        {
            if (dataGrid == null)
            {
                CreateDataGrid();
                CreateDataGridColumns();
                dataGrid.SetDataSource(suggestions);
                dataGrid.Dock = DockStyle.Fill;
                popup = new SuggestionPopup();
                popup.Controls.Add(dataGrid);
            }
            suggestions.Clear();
            foreach (var item in items ?? new T[0])
                suggestions.Add(item);
            if (suggestions.Count == 0)
            {
                popup.Hide();
                return;
            }
            dataGrid.DefaultCellStyle.Padding = new Padding(ImagePadding, 0, ImagePadding, 0);
            int rowHeight = dataGrid.RowTemplate.Height;
            int width = Width;
            if (AllowSuggestionWidthExceed)
                width = Math.Max(width, suggestions.Max(s => TextRenderer.MeasureText(s.ToString(), dataGrid.Font).Width) + rowHeight * 2 + ImagePadding * 4);
            var size = new Size(width, rowHeight * Math.Min(suggestions.Count, MaxVisibleRows) + 2);
            popup.Size = size;
            dataGrid.SelectFirst();
            if (!popup.Visible && IsHandleCreated && Visible)
            {
                popup.Location = PointToScreen(new Point(0, Height));
                popup.Show();
            }
        }

        /// <summary>Makes the grid; CreateDataGridColumns gives its columns.</summary>
        protected virtual void CreateDataGrid()
        {
            dataGrid = new ControlDataGrid
            {
                FullRowSelect = true,
                MultiSelect = false,
                ShowColumnHeader = false,
                AutomaticallyResizeColumnsToFit = true,
                ScrollBars = ScrollBars.Vertical,
                BorderStyle = BorderStyle.FixedSingle,
                Font = Font
            };
            dataGrid.CellClick += (sender, e) =>
            {
                if (e.RowIndex < 0)
                    return;
                // The row clicked, whether or not the grid has selected it yet.
                dataGrid.SelectedItems = new[] { dataGrid.Rows[e.RowIndex].Tag };
                Confirm(ConfirmationSource.Mouse);
            };
            dataGrid.DrawCell += DrawSuggestionImage;
        }

        /// <summary>One column: each suggestion's text.</summary>
        protected virtual void CreateDataGridColumns()
        {
            dataGrid.Columns.Add(new DataGridColumn("Text", string.Empty, 100));
        }

        /// <summary>A suggestion was chosen.</summary>
        protected abstract void ChooseSuggestion(T suggestion, ConfirmationSource confirmationSource);

        private void DrawSuggestionImage(object sender, DrawDataGridCellEventArgs e)
        {
            if (e.Column.Name != "Text" || e.BoundObject is not Suggestion { ImageList: not null } suggestion)
                return;
            e.Graphics.FillRectangle(e.BackBrush, e.Bounds);
            int side = e.ClientBounds.Height - 4;
            var image = ImageListTint.IsEmpty
                ? suggestion.ImageList.GetSuitableImageForSize(new Size(side, side), false)
                : suggestion.ImageList.GetSuitableImageForSizeRecolored(null, new Size(side, side), Color.Black, ImageListTint);
            if (image != null)
                e.Graphics.DrawImage(image, e.ClientBounds.X, e.ClientBounds.Y + 2, side, side);
            var textBounds = new Rectangle(e.ClientBounds.X + side + ImagePadding, e.ClientBounds.Y, e.ClientBounds.Width - side - ImagePadding, e.ClientBounds.Height);
            TextRendererEx.DrawText(e.Graphics, suggestion.Text, dataGrid.Font, textBounds, dataGrid.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        private void Confirm(ConfirmationSource source)
        {
            var chosen = dataGrid?.SelectedItems.OfType<T>().FirstOrDefault();
            if (chosen == null)
                return;
            ChooseSuggestion(chosen, source);
            if (stopSuggestionOnSelection)
                popup.Hide();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text put in by the program (read-only box) asks for nothing.
            if (!ReadOnly)
                OnSuggestionNeeded(new SuggestionNeededEventArgs(Text));
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (SuggestionsVisible && (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab))
                e.IsInputKey = true;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (SuggestionsVisible)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.Down:
                        var rows = dataGrid.Rows.Cast<DataGridViewRow>().ToList();
                        int at = rows.FindIndex(r => r.Selected) + (e.KeyCode == Keys.Down ? 1 : -1);
                        if (at >= 0 && at < rows.Count)
                            dataGrid.SelectedItems = new[] { rows[at].Tag };
                        e.Handled = true;
                        return;
                    case Keys.Enter:
                    case Keys.Tab:
                        Confirm(e.KeyCode == Keys.Enter ? ConfirmationSource.EnterKey : ConfirmationSource.TabKey);
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    case Keys.Escape:
                        popup.Hide();
                        e.Handled = true;
                        return;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            popup?.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                popup?.Dispose();
            base.Dispose(disposing);
        }
    }
}
