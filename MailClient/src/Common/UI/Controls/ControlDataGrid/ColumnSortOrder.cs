namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Which way a list is sorted by a column.</summary>
    public enum ColumnSortOrder
    {
        Descending,
        Ascending
    }
}
