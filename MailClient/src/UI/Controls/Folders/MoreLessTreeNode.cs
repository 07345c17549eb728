using MailClient.Common.UI.Controls.ControlTreeView;
using MailClient.Resources.UI;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>The last node under an account, holding the folders it shows only when expanded.</summary>
	public class MoreLessTreeNode : TreeNodeEx
	{
		public MoreLessTreeNode(ControlFoldersBase control)
			: base(control, Controls_base.More)
		{
			this.ForeColor = System.Drawing.SystemColors.GrayText;
		}
	}
}
