using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlTreeView;
using MailClient.Storage.Application;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.DetailControls;
using TreeNode = MailClient.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = MailClient.Common.UI.Controls.ControlTreeView.TreeNodeCollection;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>
	/// A folder tree: the tree control its nodes (TreeNodeEx) live in, what they are drawn with,
	/// which kinds of folder it is for, and beside each folder the count FolderTreeNode.GetCount gives.
	/// </summary>
	public class ControlFoldersBase : UserControl
	{
		protected ControlTreeView treeView;

		private readonly BalloonManager balloons;

		/// <summary>The node whose warning the mouse is over; null for none.</summary>
		private FolderTreeNode warningNode;

		/// <summary>A folder to select once its node is in the tree.</summary>
		internal Folder folderToSelect;

		public ControlFoldersBase()
		{
			treeView = new ControlTreeView { Dock = DockStyle.Fill };
			treeView.NodeBadge = node => node is FolderTreeNode folderNode ? (folderNode.GetCount(false).ToString(), folderNode.CountHighlight) : default;
			Controls.Add(treeView);
			balloons = new BalloonManager(this);
			// The balloon is a window of its own: it goes with the tree.
			Disposed += (sender, e) => balloons.Dispose();
			treeView.MouseMove += (sender, e) => ShowWarningBalloon(treeView.GetNodeAt(e.Location) as FolderTreeNode, e.Location);
			treeView.MouseLeave += (sender, e) => ShowWarningBalloon(null, Point.Empty);
		}

		/// <summary>The mouse over a node's warning shows the account's balloon (what failed); off it, the balloon goes.</summary>
		private void ShowWarningBalloon(FolderTreeNode node, Point point)
		{
			if (node is not { ShowWarning: true } || !node.WarningBounds.Contains(point))
				node = null;
			if (node == warningNode)
				return;
			if (warningNode != null)
				warningNode.WarningHover = false;
			balloons.ForceHideBalloon();
			warningNode = node;
			if (node == null)
				return;
			node.WarningHover = true;
			balloons.ShowBalloon<ControlBalloonAccountDetail>((node as RootFolderTreeNode)?.LastConnectionException?.Message, treeView, node.WarningBounds, BalloonAlignment.MiddleRight);
		}

		public ControlTreeView TreeView => treeView;

		/// <summary>The kinds of folder the tree is for.</summary>
		public ItemType DefaultFolderType { get; set; } = FolderType.All;

		/// <summary>Whether folders are drawn only as the kinds of DefaultFolderType they hold.</summary>
		public bool FilterFolderType { get; set; }

		public bool ShowCheckboxes
		{
			get => treeView.CheckBoxes;
			set
			{
				treeView.CheckBoxes = value;
				treeView.Invalidate();
			}
		}

		/// <summary>Space above account nodes and headings.</summary>
		public int AccountNodesTopMargin => ScaleUtils.Scale(this, new Size(0, 8)).Height;

		public Font FontAccount => FontCache.CreateFont(Font, FontStyle.Bold);

		/// <summary>The font of folders that hold nothing.</summary>
		public Font FontNoSelect => FontCache.CreateFont(Font, FontStyle.Italic);

		/// <summary>The folder of the selected node; setting it selects that folder's node.</summary>
		public Folder SelectedFolder
		{
			get => (treeView.SelectedNode as FolderTreeNode)?.Folder;
			set => treeView.SelectedNode = FindNode(value);
		}

		/// <summary>The node of the folder; null when it is not in the tree.</summary>
		protected FolderTreeNode FindNode(Folder folder)
		{
			FolderTreeNode find(TreeNodeCollection nodes) => nodes.OfType<FolderTreeNode>().FirstOrDefault(n => n.Folder == folder) ?? nodes.Select(n => find(n.Nodes)).FirstOrDefault(n => n != null);
			return folder == null ? null : find(treeView.Nodes);
		}

		/// <summary>The icon of a special folder.</summary>
		public MailClient.Common.UI.ImageList.ImageList GetFolderImage(FolderTreeNode node)
		{
			return node.Folder.SpecialType switch
			{
				SpecialFolderType.Inbox => MultiResImageResources.Inbox,
				SpecialFolderType.Sent => MultiResImageResources.Sent,
				SpecialFolderType.Drafts => MultiResImageResources.Drafts,
				SpecialFolderType.Trash => MultiResImageResources.Trash,
				SpecialFolderType.Contacts => MultiResImageResources.Contacts,
				SpecialFolderType.Notes => MultiResImageResources.Notes,
				_ => MultiResImageResources.Folder
			};
		}
	}
}
