namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// The columns of a list for a kind of folder: the columns in their order, the names of the
    /// columns it is sorted by (first and second) and which way, and whether rows are multi-line.
    /// </summary>
    public class ColumnConfig
    {
        public ColumnConfig(ColumnConfigKind kind, ColumnItem[] columns, string[] sortOrder, ColumnSortOrder[] sortDirections, bool multiline)
        {
            Kind = kind;
            Columns = columns;
            SortOrder = sortOrder;
            SortDirections = sortDirections;
            Multiline = multiline;
        }

        public ColumnConfigKind Kind { get; }

        public ColumnItem[] Columns { get; }

        public string[] SortOrder { get; }

        public ColumnSortOrder[] SortDirections { get; }

        public bool Multiline { get; }
    }
}
