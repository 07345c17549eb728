namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>A group of a ControlToolStrip: the items whose GroupKey is its name, kept together in the strip's order of groups.</summary>
    public class ToolStripItemGroup
    {
        public string GroupName { get; set; }
    }
}
