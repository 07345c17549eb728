/*
 * Defines a folder-tree node that holds a priority and a read-only settings key, and styles itself
 * with the owning control's account-node margin and font.
 */
using MailClient.Common.UI.Controls.ControlTreeView;

namespace MailClient.UI.Controls.Folders
{
	public class DummyFolderTreeNode : TreeNodeEx, IPriorityTreeNode
	{
		private int priority;
		
		private string settingsKey;

		public DummyFolderTreeNode(ControlFoldersBase control, string displayName, string settingsKey) :
			base(control, displayName)
		{
			// Set before ResetAppearance below, which reads the margin and font from this control.
			this.parentControl = control;
			this.settingsKey = settingsKey;

			this.ResetAppearance();
		}

		public virtual int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}
		
		public string SettingsKey
		{
			get
			{
				return this.settingsKey;
			}
		}

		public override void ResetAppearance()
		{
			base.ResetAppearance();
			this.NodeTopMargin = this.parentControl.AccountNodesTopMargin;
			this.NodeFont = this.parentControl.FontAccount;
		}
	}
}
