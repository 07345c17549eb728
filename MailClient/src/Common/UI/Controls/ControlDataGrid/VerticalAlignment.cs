namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Where a cell's content stands between its top and bottom.</summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
