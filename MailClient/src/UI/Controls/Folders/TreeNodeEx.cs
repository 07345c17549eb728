using System.Drawing;
using MailClient.Common.UI.Controls.ControlTreeView;

namespace MailClient.UI.Controls.Folders
{
	/// <summary>
	/// A node of a folder tree (ControlFoldersBase). ResetAppearance sets how it is drawn from what
	/// it stands for, again whenever that may have changed.
	/// </summary>
	public class TreeNodeEx : TreeNode
	{
		protected ControlFoldersBase parentControl;

		public TreeNodeEx(ControlFoldersBase control, string text)
			: base(text)
		{
			this.parentControl = control;
		}

		/// <summary>Back to the tree's font, colour and no margin or image.</summary>
		public virtual void ResetAppearance()
		{
			this.NodeFont = null;
			this.ForeColor = Color.Empty;
			this.NodeTopMargin = 0;
			this.ImageList = null;
			this.ImageKey = this.SelectedImageKey = null;
			this.AllowImageInvert = true;
		}
	}
}
