namespace MailClient.UI.Forms;

partial class FormPasswordInputDialog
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

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPasswordInputDialog));
		this.tableLayoutPanel1 = new MailClient.Common.UI.Controls.TableLayoutPanelEx();
		this.labelDescription = new MailClient.Common.UI.Controls.LabelEx();
		this.labelPassword = new MailClient.Common.UI.Controls.LabelEx();
		this.maskedTextPassword = new MailClient.Common.UI.Controls.ControlTextBox.ControlTextBox();
		this.buttonCancel = new MailClient.Common.UI.Controls.ControlButton();
		this.buttonOk = new MailClient.Common.UI.Controls.ControlButton();
		this.flowLayoutPanel1 = new MailClient.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
		this.buttonSkip = new MailClient.Common.UI.Controls.ControlButton();
		this.tableLayoutPanel1.SuspendLayout();
		this.flowLayoutPanel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
		this.SuspendLayout();
		// 
		// tableLayoutPanel1
		// 
		resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
		this.tableLayoutPanel1.Controls.Add(this.labelDescription, 0, 0);
		this.tableLayoutPanel1.Controls.Add(this.labelPassword, 0, 1);
		this.tableLayoutPanel1.Controls.Add(this.maskedTextPassword, 1, 1);
		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		// 
		// labelDescription
		// 
		resources.ApplyResources(this.labelDescription, "labelDescription");
		this.tableLayoutPanel1.SetColumnSpan(this.labelDescription, 2);
		this.labelDescription.Name = "labelDescription";
		// 
		// labelPassword
		// 
		resources.ApplyResources(this.labelPassword, "labelPassword");
		this.labelPassword.Name = "labelPassword";
		// 
		// maskedTextPassword
		// 
		resources.ApplyResources(this.maskedTextPassword, "maskedTextPassword");
		this.maskedTextPassword.Name = "maskedTextPassword";
		this.maskedTextPassword.UseSystemPasswordChar = true;
		// 
		// buttonCancel
		// 
		resources.ApplyResources(this.buttonCancel, "buttonCancel");
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Name = "buttonCancel";
		// 
		// buttonOk
		// 
		resources.ApplyResources(this.buttonOk, "buttonOk");
		this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.buttonOk.IsHighlighted = true;
		this.buttonOk.Name = "buttonOk";
		// 
		// flowLayoutPanel1
		// 
		resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
		this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
		this.flowLayoutPanel1.Controls.Add(this.buttonSkip);
		this.flowLayoutPanel1.Controls.Add(this.buttonOk);
		this.flowLayoutPanel1.Name = "flowLayoutPanel1";
		// 
		// buttonSkip
		// 
		resources.ApplyResources(this.buttonSkip, "buttonSkip");
		this.buttonSkip.DialogResult = System.Windows.Forms.DialogResult.Ignore;
		this.buttonSkip.IsHighlighted = true;
		this.buttonSkip.Name = "buttonSkip";
		// 
		// FormPasswordInputDialog
		// 
		this.AcceptButton = this.buttonOk;
		resources.ApplyResources(this, "$this");
		this.CancelButton = this.buttonCancel;
		this.Controls.Add(this.tableLayoutPanel1);
		this.Controls.Add(this.flowLayoutPanel1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FormPasswordInputDialog";
		this.ShowInTaskbar = false;
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.flowLayoutPanel1.ResumeLayout(false);
		this.flowLayoutPanel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	private MailClient.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
	private MailClient.Common.UI.Controls.ControlTextBox.ControlTextBox maskedTextPassword;
	private MailClient.Common.UI.Controls.LabelEx labelPassword;
	private MailClient.Common.UI.Controls.LabelEx labelDescription;
	private MailClient.Common.UI.Controls.ControlButton buttonCancel;
	private MailClient.Common.UI.Controls.ControlButton buttonOk;
	private MailClient.Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
	private MailClient.Common.UI.Controls.ControlButton buttonSkip;
}
