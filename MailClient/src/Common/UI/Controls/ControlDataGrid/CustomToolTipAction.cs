namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>What a handler of a tool tip request wants: none, or its text shown.</summary>
    public enum CustomToolTipAction
    {
        None,
        Show
    }
}
