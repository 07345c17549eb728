using System.Collections.ObjectModel;
using System.Globalization;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// The nodes under a node, or at the top of a tree. Nodes with a priority (IPriorityTreeNode)
    /// are kept in order of it and of their text; the others follow them in the order added.
    /// </summary>
    public class TreeNodeCollection : Collection<TreeNode>
    {
        private readonly TreeNode owner;
        private readonly ControlTreeView tree;

        internal TreeNodeCollection(TreeNode owner, ControlTreeView tree)
        {
            this.owner = owner;
            this.tree = tree;
        }

        internal ControlTreeView Tree => tree ?? owner.TreeView;

        protected override void InsertItem(int index, TreeNode item)
        {
            item.Parent?.Nodes.Remove(item);
            if (item is IPriorityTreeNode priorityNode)
            {
                index = 0;
                while (index < Count && this[index] is IPriorityTreeNode other &&
                    (other.Priority < priorityNode.Priority || (other.Priority == priorityNode.Priority && string.Compare(this[index].Text, item.Text, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase) <= 0)))
                    index++;
            }
            base.InsertItem(index, item);
            item.SetOwner(owner, this);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.SetOwner(null, null);
        }

        protected override void SetItem(int index, TreeNode item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }
}
