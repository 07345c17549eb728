using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.UI.Controls;
using MailClient.UI.Controls.Compose;

namespace MailClient.UI.Forms
{
    public partial class formSendMail
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The composer's parts: the tool strip (signature, quick text, watch for reply, menu),
        /// the From, To, CC, BCC and Subject rows, the attachments and the editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip_Main = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.stripButton_Signatures = new ToolStripEx();
            this.stripButton_QuickTexts = new ToolStripEx();
            this.stripButton_WatchForReply = new ToolStripEx();
            this.toolStripButton_Menu = new ControlToolStripButtonMenu();
            this.menuItem_Main_Insert = new ToolStripMenuItemEx();
            this.menuItem_Main_Insert_Signature = new ToolStripMenuItemEx();
            this.menuItem_Main_Insert_QuickText = new ToolStripMenuItemEx();
            this.menuItem_WatchForReply_NotifyWhenReplied = new ToolStripMenuItemEx();
            this.menuItem_WatchForReply_NotifyWhenNotReplied = new ToolStripMenuItemEx();
            this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification = new ToolStripMenuItemEx();
            this.tableLayout_Header = new TableLayoutPanel();
            this.label_From = new Label();
            this.stripButton_Accounts = new ControlSenderSelector();
            this.label_To = new Label();
            this.textTo = new ControlRecipientsTextBox();
            this.toolStripLookButtonCc = new ControlToolStripButton();
            this.textCC = new ControlRecipientsTextBox();
            this.toolStripLookButtonBcc = new ControlToolStripButton();
            this.textBCC = new ControlRecipientsTextBox();
            this.label_Subject = new Label();
            this.textSubject = new TextBox();
            this.label_Attachments = new Label();
            this.listAttachments = new ListBox();
            this.controlMessageEditor = new controlMessageEditor();
            this.tableLayout_Header.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip_Main
            //
            this.toolStrip_Main.Dock = DockStyle.Top;
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Height = 40;
            this.toolStrip_Main.Controls.AddRange(new Control[] {
                this.stripButton_Signatures,
                this.stripButton_QuickTexts,
                this.stripButton_WatchForReply,
                this.toolStripButton_Menu});
            this.stripButton_Signatures.Name = "stripButton_Signatures";
            this.stripButton_Signatures.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Signatures.Text = "Signature";
            this.stripButton_QuickTexts.Name = "stripButton_QuickTexts";
            this.stripButton_QuickTexts.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_QuickTexts.Text = "Quick text";
            this.stripButton_WatchForReply.Name = "stripButton_WatchForReply";
            this.stripButton_WatchForReply.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_WatchForReply.Text = "Watch for reply";
            this.stripButton_WatchForReply.DropDownItems.Add(this.menuItem_WatchForReply_NotifyWhenReplied);
            this.stripButton_WatchForReply.DropDownItems.Add(this.menuItem_WatchForReply_NotifyWhenNotReplied);
            this.menuItem_WatchForReply_NotifyWhenReplied.Name = "menuItem_WatchForReply_NotifyWhenReplied";
            this.menuItem_WatchForReply_NotifyWhenReplied.Text = "Notify when replied";
            this.menuItem_WatchForReply_NotifyWhenReplied.CheckOnClick = true;
            this.menuItem_WatchForReply_NotifyWhenNotReplied.Name = "menuItem_WatchForReply_NotifyWhenNotReplied";
            this.menuItem_WatchForReply_NotifyWhenNotReplied.Text = "Notify when not replied";
            this.menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems.Add(this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification);
            this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Name = "menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification";
            this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Text = "No notification";
            this.menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = true;
            this.toolStripButton_Menu.Name = "toolStripButton_Menu";
            this.toolStripButton_Menu.Text = "Menu";
            this.toolStripButton_Menu.Position = ToolStripItemPosition.Right;
            this.toolStripButton_Menu.DropDownItems.Add(this.menuItem_Main_Insert);
            this.menuItem_Main_Insert.Name = "menuItem_Main_Insert";
            this.menuItem_Main_Insert.Text = "Insert";
            this.menuItem_Main_Insert.DropDownItems.Add(this.menuItem_Main_Insert_Signature);
            this.menuItem_Main_Insert.DropDownItems.Add(this.menuItem_Main_Insert_QuickText);
            this.menuItem_Main_Insert_Signature.Name = "menuItem_Main_Insert_Signature";
            this.menuItem_Main_Insert_Signature.Text = "Signature";
            this.menuItem_Main_Insert_QuickText.Name = "menuItem_Main_Insert_QuickText";
            this.menuItem_Main_Insert_QuickText.Text = "Quick text";
            //
            // tableLayout_Header
            //
            this.tableLayout_Header.ColumnCount = 2;
            this.tableLayout_Header.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayout_Header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayout_Header.Dock = DockStyle.Top;
            this.tableLayout_Header.AutoSize = true;
            this.tableLayout_Header.Name = "tableLayout_Header";
            this.tableLayout_Header.Controls.Add(this.label_From, 0, 0);
            this.tableLayout_Header.Controls.Add(this.stripButton_Accounts, 1, 0);
            this.tableLayout_Header.Controls.Add(this.label_To, 0, 1);
            this.tableLayout_Header.Controls.Add(this.textTo, 1, 1);
            this.tableLayout_Header.Controls.Add(this.toolStripLookButtonCc, 0, 2);
            this.tableLayout_Header.Controls.Add(this.textCC, 1, 2);
            this.tableLayout_Header.Controls.Add(this.toolStripLookButtonBcc, 0, 3);
            this.tableLayout_Header.Controls.Add(this.textBCC, 1, 3);
            this.tableLayout_Header.Controls.Add(this.label_Subject, 0, 4);
            this.tableLayout_Header.Controls.Add(this.textSubject, 1, 4);
            this.tableLayout_Header.Controls.Add(this.label_Attachments, 0, 5);
            this.tableLayout_Header.Controls.Add(this.listAttachments, 1, 5);
            this.label_From.AutoSize = true;
            this.label_From.Name = "label_From";
            this.label_From.Text = "From";
            this.stripButton_Accounts.Dock = DockStyle.Fill;
            this.stripButton_Accounts.Name = "stripButton_Accounts";
            this.label_To.AutoSize = true;
            this.label_To.Name = "label_To";
            this.label_To.Text = "To";
            this.textTo.Dock = DockStyle.Fill;
            this.textTo.Name = "textTo";
            this.textTo.ContainedControl.Text = "Cc/Bcc";
            this.textTo.ContainedControl.Click += this.textTo_ContainedControl_Click;
            this.toolStripLookButtonCc.Name = "toolStripLookButtonCc";
            this.toolStripLookButtonCc.Text = "Cc";
            this.toolStripLookButtonCc.Style = ButtonDisplayStyle.Text;
            this.toolStripLookButtonCc.Visible = false;
            this.textCC.Dock = DockStyle.Fill;
            this.textCC.Name = "textCC";
            this.textCC.ContainedControl.Visible = false;
            this.textCC.Visible = false;
            this.toolStripLookButtonBcc.Name = "toolStripLookButtonBcc";
            this.toolStripLookButtonBcc.Text = "Bcc";
            this.toolStripLookButtonBcc.Style = ButtonDisplayStyle.Text;
            this.toolStripLookButtonBcc.Visible = false;
            this.textBCC.Dock = DockStyle.Fill;
            this.textBCC.Name = "textBCC";
            this.textBCC.ContainedControl.Visible = false;
            this.textBCC.Visible = false;
            this.label_Subject.AutoSize = true;
            this.label_Subject.Name = "label_Subject";
            this.label_Subject.Text = "Subject";
            this.textSubject.Dock = DockStyle.Fill;
            this.textSubject.Name = "textSubject";
            this.textSubject.TextChanged += this.textSubject_TextChanged;
            this.label_Attachments.AutoSize = true;
            this.label_Attachments.Name = "label_Attachments";
            this.label_Attachments.Text = "Attachments";
            this.label_Attachments.Visible = false;
            this.listAttachments.Dock = DockStyle.Fill;
            this.listAttachments.Height = 48;
            this.listAttachments.Name = "listAttachments";
            this.listAttachments.Visible = false;
            //
            // controlMessageEditor
            //
            this.controlMessageEditor.Dock = DockStyle.Fill;
            this.controlMessageEditor.Name = "controlMessageEditor";
            //
            // formSendMail
            //
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.Controls.Add(this.controlMessageEditor);
            this.Controls.Add(this.tableLayout_Header);
            this.Controls.Add(this.toolStrip_Main);
            this.Name = "formSendMail";
            this.Text = MailClient.Resources.UI.Mail.NewMessage;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.tableLayout_Header.ResumeLayout(false);
            this.tableLayout_Header.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip toolStrip_Main;
        private ToolStripEx stripButton_Signatures;
        private ToolStripEx stripButton_QuickTexts;
        private ToolStripEx stripButton_WatchForReply;
        private ControlToolStripButtonMenu toolStripButton_Menu;
        private ToolStripMenuItemEx menuItem_Main_Insert;
        private ToolStripMenuItemEx menuItem_Main_Insert_Signature;
        private ToolStripMenuItemEx menuItem_Main_Insert_QuickText;
        private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenReplied;
        private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied;
        private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification;
        private TableLayoutPanel tableLayout_Header;
        private Label label_From;
        private ControlSenderSelector stripButton_Accounts;
        private Label label_To;
        private ControlRecipientsTextBox textTo;
        private ControlToolStripButton toolStripLookButtonCc;
        private ControlRecipientsTextBox textCC;
        private ControlToolStripButton toolStripLookButtonBcc;
        private ControlRecipientsTextBox textBCC;
        private Label label_Subject;
        private TextBox textSubject;
        private Label label_Attachments;
        private ListBox listAttachments;
        private controlMessageEditor controlMessageEditor;
    }
}
