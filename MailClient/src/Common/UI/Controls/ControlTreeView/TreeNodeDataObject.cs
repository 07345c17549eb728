namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>A node being dragged, as the tree puts it in the drag's data.</summary>
    public class TreeNodeDataObject
    {
        public TreeNodeDataObject(TreeNode node)
        {
            Node = node;
        }

        public TreeNode Node { get; }
    }
}
