namespace MailClient.UI.Controls.Folders
{
	/// <summary>A heading whose folders are shown there in addition to their own place; they are not moved from it.</summary>
	public class DummyDropFolderTreeNode : DummyFolderTreeNode
	{
		public DummyDropFolderTreeNode(ControlFoldersBase control, string displayName, string settingsKey)
			: base(control, displayName, settingsKey)
		{
		}
	}
}
