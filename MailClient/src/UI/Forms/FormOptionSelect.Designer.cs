namespace MailClient.UI.Forms;

partial class FormOptionSelect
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptionSelect));
		this.tableLayoutPanelEx1 = new MailClient.Common.UI.Controls.TableLayoutPanelEx();
		this.controlOptionButton_Option1 = new MailClient.Common.UI.Controls.ControlOptionButton();
		this.controlOptionButton_Option2 = new MailClient.Common.UI.Controls.ControlOptionButton();
		this.label_Caption = new System.Windows.Forms.Label();
		this.check_Always = new MailClient.Common.UI.Controls.ControlButtons.ControlCheckBox();
		this.tableLayoutPanelEx1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
		this.SuspendLayout();
		// 
		// tableLayoutPanelEx1
		// 
		resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
		this.tableLayoutPanelEx1.Controls.Add(this.controlOptionButton_Option1, 0, 2);
		this.tableLayoutPanelEx1.Controls.Add(this.controlOptionButton_Option2, 0, 4);
		this.tableLayoutPanelEx1.Controls.Add(this.label_Caption, 0, 0);
		this.tableLayoutPanelEx1.Controls.Add(this.check_Always, 0, 6);
		this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
		// 
		// controlOptionButton_Option1
		// 
		resources.ApplyResources(this.controlOptionButton_Option1, "controlOptionButton_Option1");
		this.controlOptionButton_Option1.Name = "controlOptionButton_Option1";
		this.controlOptionButton_Option1.Click += new System.EventHandler(this.controlOptionButton_Click);
		// 
		// controlOptionButton_Option2
		// 
		resources.ApplyResources(this.controlOptionButton_Option2, "controlOptionButton_Option2");
		this.controlOptionButton_Option2.Name = "controlOptionButton_Option2";
		this.controlOptionButton_Option2.Click += new System.EventHandler(this.controlOptionButton_Click);
		// 
		// label_Caption
		// 
		resources.ApplyResources(this.label_Caption, "label_Caption");
		this.label_Caption.Name = "label_Caption";
		// 
		// check_Always
		// 
		resources.ApplyResources(this.check_Always, "check_Always");
		this.check_Always.Name = "check_Always";
		// 
		// FormOptionSelect
		// 
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.tableLayoutPanelEx1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.ShowInTaskbar = false;
		this.Name = "FormOptionSelect";
		this.tableLayoutPanelEx1.ResumeLayout(false);
		this.tableLayoutPanelEx1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);
	}

	#endregion

	private MailClient.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
	private MailClient.Common.UI.Controls.ControlOptionButton controlOptionButton_Option1;
	private MailClient.Common.UI.Controls.ControlOptionButton controlOptionButton_Option2;
	private System.Windows.Forms.Label label_Caption;
	private MailClient.Common.UI.Controls.ControlButtons.ControlCheckBox check_Always;
}
