/*
 * Handles folder add and remove notifications and moves folder nodes in and out of a "more/less"
 * group. Each handler runs on the UI thread through Invoke. Search folders (with
 * QueryTextAndFolders set) are enabled or disabled, other folders go to NewFolderEvent or
 * RemoveFolderEvent, and checkbox visibility is then rechecked.
 */
using MailClient.Storage.Application;
using System;

namespace MailClient.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        private void MailManager_NewFolder(object sender, FolderEventArgs e)
        {
            Invoke((Action)delegate
            {
                if (e.Folder.QueryTextAndFolders != null)
                {
                    // Adding needs ShowSearchFolders, but removal below disables the folder
                    // regardless of that setting.
                    if (e.Folder.Type.HasFlag(SearchFolderItemType) && ShowSearchFolders)
                    {
                        enableSearchFolder(e.Folder);
                    }
                }
                else if (e.Folder.Type != FolderType.NoSelection)
                    NewFolderEvent(sender, e);
                hideCheckboxIfOnlyOneNodePresent();
            });
        }

        private void MailManager_RemoveFolder(object sender, FolderEventArgs e)
        {
            Invoke((Action)delegate
            {
                if (e.Folder.QueryTextAndFolders != null)
                {
                    if (e.Folder.Type.HasFlag(SearchFolderItemType))
                    {
                        disableSearchFolder(e.Folder);
                    }
                }
                else if (!e.Folder.Type.HasFlag(FolderType.NoSelection))
                    RemoveFolderEvent(sender, e);
                hideCheckboxIfOnlyOneNodePresent();
            });
        }

        private void showHideNodeInMoreLess(RootFolderTreeNode rootFolderNode, FolderTreeNode node, MoreLessTreeNode moreLessNode, bool shouldHide, bool fromNodeSelecting)
        {
            Invoke((Action)delegate
            {
                // BeginUpdate/EndUpdate batch the node moves into one repaint.
                treeView.BeginUpdate();
                // The selection is captured before nodes move, because removing a node can change
                // treeView.SelectedNode.
                var selectedNode = treeView.SelectedNode;
                if (shouldHide)
                {
                    if (moreLessNode == null)
                        rootFolderNode.Nodes.Add(moreLessNode = new MoreLessTreeNode(this));
                    rootFolderNode.Nodes.Remove(node);
                    moreLessNode.Nodes.Add(node);
                    // Expanding keeps a selected node visible after it moves under the group.
                    if ((object)treeView.SelectedNode == node)
                        moreLessNode.Expand();
                }
                else
                {
                    // The unhide path expects an existing moreLessNode.
                    moreLessNode.Nodes.Remove(node);
                    rootFolderNode.Nodes.Add(node);
                    if (moreLessNode.Nodes.Count == 0)
                        rootFolderNode.Nodes.Remove(moreLessNode);
                }
                // Selection is restored unless a selection change triggered this call, or the
                // prior selection was the group node itself, which may now be removed.
                if (!fromNodeSelecting && (object)treeView.SelectedNode != selectedNode && (object)selectedNode != moreLessNode)
                    treeView.SelectedNode = selectedNode;
                treeView.EndUpdate();
            });
        }
    }
}
