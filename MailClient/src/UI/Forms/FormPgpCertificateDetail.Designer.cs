namespace MailClient.UI.Forms;

partial class FormPgpCertificateDetail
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPgpCertificateDetail));
		this.button_Close = new MailClient.Common.UI.Controls.ControlButton();
		this.tableLayout_Main = new MailClient.Common.UI.Controls.TableLayoutPanelEx();
		this.label_Details = new MailClient.Common.UI.Controls.LabelEx();
		this.button_Export = new MailClient.Common.UI.Controls.ControlButton();
		this.toolStripMenuItem_ExportPublicKey = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
		this.toolStripMenuItem_ExportPublicKeyQRCode = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
		this.toolStripMenuItem_ExportKeypair = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
		this.toolStripMenuItem_ExportKeypairQRCode = new MailClient.Common.UI.Controls.ToolStripMenuItemEx();
		this.button_Send = new MailClient.Common.UI.Controls.ControlButton();
		this.tableLayout_Main.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
		this.SuspendLayout();
		// 
		// button_Close
		// 
		resources.ApplyResources(this.button_Close, "button_Close");
		this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.button_Close.Name = "button_Close";
		this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
		// 
		// tableLayout_Main
		// 
		resources.ApplyResources(this.tableLayout_Main, "tableLayout_Main");
		this.tableLayout_Main.Controls.Add(this.label_Details, 0, 0);
		this.tableLayout_Main.Controls.Add(this.button_Export, 1, 1);
		this.tableLayout_Main.Controls.Add(this.button_Send, 2, 1);
		this.tableLayout_Main.Controls.Add(this.button_Close, 3, 1);
		this.tableLayout_Main.Name = "tableLayout_Main";
		// 
		// label_Details
		// 
		resources.ApplyResources(this.label_Details, "label_Details");
		this.tableLayout_Main.SetColumnSpan(this.label_Details, 4);
		this.label_Details.Name = "label_Details";
		// 
		// button_Export
		// 
		resources.ApplyResources(this.button_Export, "button_Export");
		this.button_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem_ExportPublicKey,
			this.toolStripMenuItem_ExportPublicKeyQRCode,
			this.toolStripMenuItem_ExportKeypair,
			this.toolStripMenuItem_ExportKeypairQRCode});
		this.button_Export.DropDownSplit = false;
		this.button_Export.Name = "button_Export";
		// 
		// toolStripMenuItem_ExportPublicKey
		// 
		this.toolStripMenuItem_ExportPublicKey.Name = "toolStripMenuItem_ExportPublicKey";
		resources.ApplyResources(this.toolStripMenuItem_ExportPublicKey, "toolStripMenuItem_ExportPublicKey");
		this.toolStripMenuItem_ExportPublicKey.Click += new System.EventHandler(this.toolStripMenuItem_ExportPublicKey_Click);
		// 
		// toolStripMenuItem_ExportPublicKeyQRCode
		// 
		this.toolStripMenuItem_ExportPublicKeyQRCode.Name = "toolStripMenuItem_ExportPublicKeyQRCode";
		resources.ApplyResources(this.toolStripMenuItem_ExportPublicKeyQRCode, "toolStripMenuItem_ExportPublicKeyQRCode");
		this.toolStripMenuItem_ExportPublicKeyQRCode.Click += new System.EventHandler(this.toolStripMenuItem_ExportPublicKeyQRCode_Click);
		// 
		// toolStripMenuItem_ExportKeypair
		// 
		this.toolStripMenuItem_ExportKeypair.Name = "toolStripMenuItem_ExportKeypair";
		resources.ApplyResources(this.toolStripMenuItem_ExportKeypair, "toolStripMenuItem_ExportKeypair");
		this.toolStripMenuItem_ExportKeypair.Click += new System.EventHandler(this.toolStripMenuItem_ExportKeypair_Click);
		// 
		// toolStripMenuItem_ExportKeypairQRCode
		// 
		this.toolStripMenuItem_ExportKeypairQRCode.Name = "toolStripMenuItem_ExportKeypairQRCode";
		resources.ApplyResources(this.toolStripMenuItem_ExportKeypairQRCode, "toolStripMenuItem_ExportKeypairQRCode");
		this.toolStripMenuItem_ExportKeypairQRCode.Click += new System.EventHandler(this.toolStripMenuItem_ExportKeypairQRCode_Click);
		// 
		// button_Send
		// 
		resources.ApplyResources(this.button_Send, "button_Send");
		this.button_Send.Name = "button_Send";
		this.button_Send.Click += new System.EventHandler(this.button_Send_Click);
		// 
		// FormPgpCertificateDetail
		// 
		resources.ApplyResources(this, "$this");
		this.CancelButton = this.button_Close;
		this.Controls.Add(this.tableLayout_Main);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FormPgpCertificateDetail";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.tableLayout_Main.ResumeLayout(false);
		this.tableLayout_Main.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	private MailClient.Common.UI.Controls.ControlButton button_Close;
	private MailClient.Common.UI.Controls.TableLayoutPanelEx tableLayout_Main;
	private MailClient.Common.UI.Controls.LabelEx label_Details;
	private MailClient.Common.UI.Controls.ControlButton button_Send;
	private MailClient.Common.UI.Controls.ControlButton button_Export;
	private MailClient.Common.UI.Controls.ToolStripMenuItemEx toolStripMenuItem_ExportPublicKey;
	private MailClient.Common.UI.Controls.ToolStripMenuItemEx toolStripMenuItem_ExportKeypair;
	private MailClient.Common.UI.Controls.ToolStripMenuItemEx toolStripMenuItem_ExportPublicKeyQRCode;
	private MailClient.Common.UI.Controls.ToolStripMenuItemEx toolStripMenuItem_ExportKeypairQRCode;
}
