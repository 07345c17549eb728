namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>A node placed among its siblings by Priority (lower first), then by its text.</summary>
    public interface IPriorityTreeNode
    {
        int Priority { get; set; }
    }
}
