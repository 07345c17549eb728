using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Storage.Application;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Asks for a folder of the store to put items of a kind in: the accounts' folders as a tree,
    /// those that hold the kind offered (read-only and search folders only when asked for), the
    /// given one chosen at start. The mail folder last chosen is kept for the next time.
    /// </summary>
    public class formSelectFolder : BorderlessBaseForm
    {
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly Button ok = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Enabled = false, AutoSize = true };
        private readonly ItemType folderType;
        private readonly bool includeReadOnly;
        private readonly bool includeSearchFolders;

        /// <summary>The mail folder chosen last (for moving or copying mail); null before one is.</summary>
        public static Folder LastSelectedMailFolder { get; private set; }

        public formSelectFolder(Folder selectedFolder, ItemType folderType, bool includeReadOnly, bool includeSearchFolders)
        {
            this.folderType = folderType;
            this.includeReadOnly = includeReadOnly;
            this.includeSearchFolders = includeSearchFolders;

            Text = Resources.UI.Forms.SelectFolder;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(320, 380);
            Padding = new Padding(8);
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(tree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            foreach (var root in Program.DataStore.Folders.Where(f => f.ParentFolder == null))
                AddNode(tree.Nodes, root);
            tree.ExpandAll();
            tree.AfterSelect += (sender, e) => ok.Enabled = IsSelectable(e.Node?.Tag as Folder);
            tree.NodeMouseDoubleClick += (sender, e) =>
            {
                if (IsSelectable(e.Node?.Tag as Folder))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            var start = Find(tree.Nodes, selectedFolder);
            if (start != null)
                tree.SelectedNode = start;
        }

        /// <summary>The folder chosen; null until OK.</summary>
        public Folder SelectedFolder { get; private set; }

        /// <summary>A folder is offered when it holds the kind of item and is not a read-only or search folder the caller left out.</summary>
        private bool IsSelectable(Folder folder)
        {
            return folder != null
                && (folder.Type & folderType) != 0
                && (folder.Type & (FolderType.Root | FolderType.NoSelection)) == 0
                && (includeReadOnly || !folder.IsReadOnly)
                && (includeSearchFolders || folder.QueryTextAndFolders == null);
        }

        /// <summary>Adds the folder with those under it that lead to a folder to offer; false when none does.</summary>
        private bool AddNode(TreeNodeCollection nodes, Folder folder)
        {
            var node = new TreeNode(folder.DisplayName) { Tag = folder };
            foreach (var sub in folder.SubFolders)
                AddNode(node.Nodes, sub);
            if (!IsSelectable(folder) && node.Nodes.Count == 0)
                return false;
            if (!IsSelectable(folder))
                node.ForeColor = SystemColors.GrayText;
            nodes.Add(node);
            return true;
        }

        private static TreeNode Find(TreeNodeCollection nodes, Folder folder)
        {
            if (folder == null)
                return null;
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == folder)
                    return node;
                var found = Find(node.Nodes, folder);
                if (found != null)
                    return found;
            }
            return null;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            SelectedFolder = tree.SelectedNode?.Tag as Folder;
            if (!IsSelectable(SelectedFolder))
            {
                SelectedFolder = null;
                e.Cancel = true;
                return;
            }
            if ((folderType & ItemType.Mail) != 0)
                LastSelectedMailFolder = SelectedFolder;
        }
    }
}
