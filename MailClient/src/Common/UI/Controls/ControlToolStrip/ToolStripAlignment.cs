namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>Which end of a ControlToolStrip its row of items starts at.</summary>
    public enum ToolStripAlignment
    {
        Left,
        Right
    }
}
