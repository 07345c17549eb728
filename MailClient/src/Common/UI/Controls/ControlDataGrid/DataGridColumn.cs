using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// A column of a ControlDataGrid: it shows the property Binding names of each row's object (the
    /// object itself without one), an image, or what a DrawCell handler draws.
    /// </summary>
    public class DataGridColumn : DataGridViewTextBoxColumn
    {
        public enum DisplayModeType
        {
            FromBinding,
            FromCustomRenderer,
            /// <summary>An image: what DrawCell draws, else the bound image.</summary>
            Bitmap,
            /// <summary>As Bitmap.</summary>
            Image
        }

        private HorizontalAlignment horizontalAlign;
        private VerticalAlignment contentVerticalAlign = VerticalAlignment.Center;
        private bool showSortArrow = true;

        public DataGridColumn(string caption, int width)
            : this(caption, caption, width)
        {
        }

        public DataGridColumn(string name, string caption, int width)
        {
            Name = name;
            HeaderText = caption;
            Width = width;
            FillWeight = width;
            SortMode = DataGridViewColumnSortMode.NotSortable;
            UpdateAlignment();
        }

        /// <summary>The name of the property of the row's object that the column shows.</summary>
        public string Binding { get; set; }

        /// <summary>The cells' text comes from the grid's CellNeedText.</summary>
        public bool UseCustomBinding { get; set; }

        /// <summary>NotEditable: the column's cells can't be edited.</summary>
        public EditModeType EditMode
        {
            get;
            set
            {
                field = value;
                ReadOnly = value == EditModeType.NotEditable || value == EditModeType.NoEdit;
            }
        }

        /// <summary>The cells show images: the bound value, else what CellNeedImage gives.</summary>
        public bool UseBindingImages { get; set; }

        public DisplayModeType DisplayMode { get; set; }

        /// <summary>The column keeps its width when the grid fits its columns to its width.</summary>
        public bool UseFixedWidth
        {
            get => AutoSizeMode == DataGridViewAutoSizeColumnMode.None;
            set
            {
                AutoSizeMode = value ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.NotSet;
                Resizable = value ? DataGridViewTriState.False : DataGridViewTriState.NotSet;
            }
        }

        /// <summary>Where the column's content goes in a row of the grid's multi-line layout; null: not shown there.</summary>
        public MultiLineContentPosition MultiLineContentPosition { get; set; }

        /// <summary>Typing a letter in the grid moves to the next row whose text in this column starts with it.</summary>
        public bool UseLetterLookup { get; set; }

        /// <summary>Whether the column's header shows the arrow of the way the list is sorted by it.</summary>
        public bool ShowSortArrow
        {
            get => showSortArrow;
            set
            {
                showSortArrow = value;
                if (!value)
                    HeaderCell.SortGlyphDirection = SortOrder.None;
            }
        }

        /// <summary>The column is one of the grid's SubItemsColumns (it shows the sub-items of an expanded row).</summary>
        public bool IsSubItemColumn { get; set; }

        /// <summary>False: the column's cells are not drawn as selected in a selected row.</summary>
        public bool AllowSelection { get; set; } = true;

        public HorizontalAlignment HorizontalAlign
        {
            get => horizontalAlign;
            set { horizontalAlign = value; UpdateAlignment(); }
        }

        public VerticalAlignment ContentVerticalAlign
        {
            get => contentVerticalAlign;
            set { contentVerticalAlign = value; UpdateAlignment(); }
        }

        private void UpdateAlignment()
        {
            int row = contentVerticalAlign == VerticalAlignment.Top ? 0 : contentVerticalAlign == VerticalAlignment.Center ? 1 : 2;
            int column = horizontalAlign == HorizontalAlignment.Left ? 0 : horizontalAlign == HorizontalAlignment.Center ? 1 : 2;
            // DataGridViewContentAlignment: TopLeft 1, TopCenter 2, TopRight 4, then x16 per row.
            DefaultCellStyle.Alignment = (DataGridViewContentAlignment)((1 << column) << (4 * row));
        }
    }
}
