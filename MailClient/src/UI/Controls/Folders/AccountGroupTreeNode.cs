using MailClient.Storage.Application;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>A node grouping accounts under a folder of its own; drawn like an account, with no icon.</summary>
	public class AccountGroupTreeNode : FolderTreeNode
	{
		public AccountGroupTreeNode(ControlFoldersBase control, Folder folder)
			: base(control, folder)
		{
		}
	}
}
