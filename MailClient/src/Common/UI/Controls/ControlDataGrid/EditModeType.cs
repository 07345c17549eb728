namespace MailClient.Common.UI.Controls.ControlDataGrid
{
    /// <summary>Whether a column's cells can be edited.</summary>
    public enum EditModeType
    {
        NotEditable,
        /// <summary>As NotEditable.</summary>
        NoEdit
    }
}
