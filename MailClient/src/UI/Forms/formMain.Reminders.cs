using System.Linq;
using MailClient.Common.UI.Controls.ControlTreeView;
using MailClient.Storage.Application;
using MailClient.UI.Controls.Folders;

namespace MailClient.UI.Forms
{
    /// <summary>What the reminders ask of the main window: the special folders of waited-for messages.</summary>
    public partial class formMain
    {
        /// <summary>Brings the node of each folder of the special type into view in the folder tree (its parents expanded).</summary>
        public void ShowSpecialFolder(SpecialFolderType specialFolderType)
        {
            foreach (var node in SpecialFolderNodes(specialFolderType))
                for (var parent = node.Parent; parent != null; parent = parent.Parent)
                    parent.Expand();
        }

        /// <summary>Folds away the nodes of the folders of the special type that hold no messages.</summary>
        public void HideSpecialFolderIfEmpty(SpecialFolderType specialFolderType)
        {
            foreach (var node in SpecialFolderNodes(specialFolderType).Where(n => !n.Folder.MailItems.Any()))
                node.Parent?.Collapse();
        }

        private System.Collections.Generic.IEnumerable<FolderTreeNode> SpecialFolderNodes(SpecialFolderType specialFolderType)
        {
            return AllNodes(folders.TreeView.Nodes).OfType<FolderTreeNode>().Where(n => n.Folder?.SpecialType == specialFolderType).ToList();
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes))
                    yield return child;
            }
        }
    }
}
