using System;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Resources.UI;
using MailClient.Storage.Application;
using MailClient.UI.DataObjects;
using TreeNode = MailClient.Common.UI.Controls.ControlTreeView.TreeNode;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>
	/// The accounts (RootFolderTreeNode) with their folders from the store, and the search folders
	/// under their heading. Once shown, it follows the folders the store adds and removes.
	/// </summary>
	public partial class controlFolders : ControlFoldersBase
	{
		private const string SearchFoldersKey = "SearchFolders";

		/// <summary>The kind of item of the search folders shown.</summary>
		public ItemType SearchFolderItemType { get; set; } = ItemType.Mail;

		public bool ShowSearchFolders { get; set; } = true;

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (Program.DataStore == null)
				return;
			Program.AccountManager.OfflineReasonChanged += AccountManager_OfflineReasonChanged;
			treeView.BeginUpdate();
			treeView.Nodes.Clear();
			foreach (var account in Program.AccountManager.AccountsWithFolders)
				getAccountNode(account);
			// Parents before their folders, so each finds its parent's node.
			foreach (var folder in Program.DataStore.Folders.OrderBy(f => f.Path.Count(c => c == f.Delimiter)).ToList())
				MailManager_NewFolder(Program.DataStore, new FolderEventArgs(folder));
			// The chat accounts' contacts folders (the store doesn't keep them) under their accounts.
			foreach (var folder in Program.AccountManager.LocalIMAccounts.SelectMany(a => a.GetHomeSet(ItemType.Contact)))
				MailManager_NewFolder(Program.DataStore, new FolderEventArgs(folder));
			treeView.EndUpdate();
			Program.DataStore.NewFolder += MailManager_NewFolder;
			Program.DataStore.RemoveFolder += MailManager_RemoveFolder;
			Program.DataStore.MailChanged += DataStore_MailChanged;
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (Program.DataStore != null)
			{
				Program.DataStore.NewFolder -= MailManager_NewFolder;
				Program.DataStore.RemoveFolder -= MailManager_RemoveFolder;
				Program.DataStore.MailChanged -= DataStore_MailChanged;
				Program.AccountManager.OfflineReasonChanged -= AccountManager_OfflineReasonChanged;
			}
			base.OnHandleDestroyed(e);
		}

		/// <summary>The counts beside the folders follow the store's mails.</summary>
		private void DataStore_MailChanged(object sender, EventArgs e) => Marshalling.SafeBeginInvoke(this, treeView.Invalidate);

		/// <summary>An account's node shows its connection warning as the account's state is now.</summary>
		private void AccountManager_OfflineReasonChanged(object sender, IAccount account)
		{
			Marshalling.SafeBeginInvoke(this, () => treeView.Nodes.OfType<RootFolderTreeNode>().FirstOrDefault(n => n.Account == account)?.UpdateWarning());
		}

		/// <summary>The account's node, made (expanded, in the accounts' order) when missing.</summary>
		private RootFolderTreeNode getAccountNode(IAccount account)
		{
			var node = treeView.Nodes.OfType<RootFolderTreeNode>().FirstOrDefault(n => ((IAccountTreeNode)n).Account == account);
			if (node == null)
			{
				node = new RootFolderTreeNode(this, account.FolderCache.AccountFolder) { Priority = Program.AccountManager.Accounts.IndexOf(account) };
				treeView.Nodes.Add(node);
				node.Expand();
			}
			return node;
		}

		/// <summary>A node for a folder of the tree's kinds, under its parent's node or its account's.</summary>
		private void NewFolderEvent(object sender, FolderEventArgs e)
		{
			var folder = e.Folder;
			if ((folder.Type & DefaultFolderType) == 0 || !folder.Account.IsSet() || FindNode(folder) != null)
				return;
			TreeNode parent = FindNode(folder.ParentFolder);
			parent ??= getAccountNode(folder.Account);
			var node = new FolderTreeNode(this, folder) { Priority = folder.SpecialType == SpecialFolderType.None ? 100 : (int)folder.SpecialType };
			parent.Nodes.Add(node);
			if (folder == folderToSelect)
			{
				treeView.SelectedNode = node;
				folderToSelect = null;
			}
		}

		private void RemoveFolderEvent(object sender, FolderEventArgs e)
		{
			var node = FindNode(e.Folder);
			(node?.Parent?.Nodes ?? treeView.Nodes).Remove(node);
		}

		/// <summary>Shows a search folder under the search folders' heading.</summary>
		private void enableSearchFolder(Folder folder)
		{
			if (FindNode(folder) != null)
				return;
			var heading = treeView.Nodes.OfType<DummyFolderTreeNode>().FirstOrDefault(n => n.SettingsKey == SearchFoldersKey);
			if (heading == null)
			{
				heading = new DummyFolderTreeNode(this, Controls_base.SearchFolders, SearchFoldersKey) { Priority = int.MaxValue };
				treeView.Nodes.Add(heading);
				heading.Expand();
			}
			heading.Nodes.Add(new FolderTreeNode(this, folder));
		}

		/// <summary>Takes a search folder off, and its heading once it has none.</summary>
		private void disableSearchFolder(Folder folder)
		{
			var node = FindNode(folder);
			if (node?.Parent is not DummyFolderTreeNode heading)
				return;
			heading.Nodes.Remove(node);
			if (heading.Nodes.Count == 0)
				treeView.Nodes.Remove(heading);
		}

		/// <summary>
		/// Ctrl+V on a folder puts the clipboard's items there as a drop on it does (contacts
		/// through ContactDataObject.PasteFromClipboard); what the folder can't take is refused.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != (Keys.Control | Keys.V) || treeView.SelectedNode is not FolderTreeNode node || BaseDataObject.GetClipboardDataObject() is not IDataObject data)
				return base.ProcessCmdKey(ref msg, keyData);
			var paste = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
			node.DragOver(paste);
			if (paste.Effect != DragDropEffects.None && (node.Folder.Type & ItemType.Contact) != 0)
				ContactDataObject.PasteFromClipboard(node.Folder);
			else if (paste.Effect != DragDropEffects.None)
				node.DragDrop(paste);
			return true;
		}

		/// <summary>With check boxes shown, a lone folder has none: there is nothing to choose.</summary>
		private void hideCheckboxIfOnlyOneNodePresent()
		{
			if (!ShowCheckboxes)
				return;
			System.Collections.Generic.IEnumerable<TreeNode> all(Common.UI.Controls.ControlTreeView.TreeNodeCollection nodes) => nodes.SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
			var folderNodes = all(treeView.Nodes).Where(n => n is FolderTreeNode and not RootFolderTreeNode).ToList();
			foreach (var node in folderNodes)
				node.ShowCheckbox = folderNodes.Count > 1;
		}
	}
}
