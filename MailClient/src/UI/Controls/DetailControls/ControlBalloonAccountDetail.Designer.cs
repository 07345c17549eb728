namespace MailClient.UI.Controls.DetailControls
{
	partial class ControlBalloonAccountDetail
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonAccountDetail));
			this.SuspendLayout();
			// 
			// ControlBalloonAccountDetail
			// 
			resources.ApplyResources(this, "$this");
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Name = "ControlBalloonAccountDetail";
			this.ResumeLayout(false);
		}
	}
}
