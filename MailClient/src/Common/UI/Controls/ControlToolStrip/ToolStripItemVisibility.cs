namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// Whether an item of a ControlToolStrip is shown at its position. Visible and Always show
    /// it; Always marks an item that can always be put back on the strip. The others keep it
    /// off the strip: Never and Disabled for good (a feature that is off), Hidden, None and
    /// Collapse for now.
    /// </summary>
    public enum ToolStripItemVisibility
    {
        Visible,
        Always,
        Never,
        Hidden,
        None,
        Collapse,
        Disabled
    }
}
