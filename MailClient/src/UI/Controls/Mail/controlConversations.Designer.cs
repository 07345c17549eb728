using MailClient.Common.UI.Controls;

namespace MailClient.UI.Controls.Mail
{
    partial class controlConversations
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStripFilterContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItem_Filter_Invitations = new ToolStripMenuItemEx();
            this.menuItem_Filter_WithNote = new ToolStripMenuItemEx();
            this.menuItem_Filter_TrackingPixel = new ToolStripMenuItemEx();
            this.menuItem_Filter_Tag = new ToolStripMenuItemEx();
            this.menuStripRow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.replyWithQuickTextMenuItem = new ToolStripMenuItemEx();
            this.replyAllWithQuickTextMenuItem = new ToolStripMenuItemEx();
            this.classificationsMenuItem = new ToolStripMenuItemEx();
            this.menuStripFilterContext.SuspendLayout();
            this.menuStripRow.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripFilterContext
            // 
            this.menuStripFilterContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Filter_Invitations,
            this.menuItem_Filter_WithNote,
            this.menuItem_Filter_TrackingPixel,
            this.menuItem_Filter_Tag});
            this.menuStripFilterContext.Name = "menuStripFilterContext";
            // 
            // menuItem_Filter_Invitations
            // 
            this.menuItem_Filter_Invitations.Name = "menuItem_Filter_Invitations";
            this.menuItem_Filter_Invitations.Text = MailClient.Resources.UI.Controls_base.FilterInvitations;
            this.menuItem_Filter_Invitations.Click += new System.EventHandler(this.menuItem_Filter_Invitations_Click);
            // 
            // menuItem_Filter_WithNote
            // 
            this.menuItem_Filter_WithNote.Name = "menuItem_Filter_WithNote";
            this.menuItem_Filter_WithNote.Text = MailClient.Resources.UI.Controls_base.FilterWithNote;
            this.menuItem_Filter_WithNote.Click += new System.EventHandler(this.menuItem_Filter_WithNote_Click);
            // 
            // menuItem_Filter_TrackingPixel
            // 
            this.menuItem_Filter_TrackingPixel.Name = "menuItem_Filter_TrackingPixel";
            this.menuItem_Filter_TrackingPixel.Text = MailClient.Resources.UI.Controls_base.FilterTrackingPixel;
            this.menuItem_Filter_TrackingPixel.Click += new System.EventHandler(this.menuItem_Filter_TrackingPixel_Click);
            // 
            // menuItem_Filter_Tag
            // 
            this.menuItem_Filter_Tag.Name = "menuItem_Filter_Tag";
            this.menuItem_Filter_Tag.Text = MailClient.Resources.UI.Controls_base.FilterTag;
            this.menuItem_Filter_Tag.Click += new System.EventHandler(this.menuItem_Filter_Tag_Click);
            // 
            // menuStripRow
            // 
            this.menuStripRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.replyWithQuickTextMenuItem,
            this.replyAllWithQuickTextMenuItem,
            this.classificationsMenuItem});
            this.menuStripRow.Name = "menuStripRow";
            // 
            // replyWithQuickTextMenuItem
            // 
            this.replyWithQuickTextMenuItem.Name = "replyWithQuickTextMenuItem";
            this.replyWithQuickTextMenuItem.Text = MailClient.Resources.UI.Controls_base.ReplyWithQuickText;
            this.replyWithQuickTextMenuItem.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.replyWithQuickTextMenuItem.DropDownOpening += new System.EventHandler(this.ReplyWithQuickTextsOpening);
            // 
            // replyAllWithQuickTextMenuItem
            // 
            this.replyAllWithQuickTextMenuItem.Name = "replyAllWithQuickTextMenuItem";
            this.replyAllWithQuickTextMenuItem.Text = MailClient.Resources.UI.Controls_base.ReplyAllWithQuickText;
            this.replyAllWithQuickTextMenuItem.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.replyAllWithQuickTextMenuItem.DropDownOpening += new System.EventHandler(this.ReplyAllWithQuickTextsOpening);
            // 
            // classificationsMenuItem
            // 
            this.classificationsMenuItem.Name = "classificationsMenuItem";
            this.classificationsMenuItem.Text = MailClient.Resources.UI.Controls_base.Classification;
            this.classificationsMenuItem.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            // 
            // controlConversations
            // 
            this.Name = "controlConversations";
            this.Size = new System.Drawing.Size(400, 500);
            this.menuStripFilterContext.ResumeLayout(false);
            this.menuStripRow.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenuStrip menuStripFilterContext;
        private ToolStripMenuItemEx menuItem_Filter_Invitations;
        private ToolStripMenuItemEx menuItem_Filter_WithNote;
        private ToolStripMenuItemEx menuItem_Filter_TrackingPixel;
        private ToolStripMenuItemEx menuItem_Filter_Tag;
        private System.Windows.Forms.ContextMenuStrip menuStripRow;
        private ToolStripMenuItemEx replyWithQuickTextMenuItem;
        private ToolStripMenuItemEx replyAllWithQuickTextMenuItem;
        private ToolStripMenuItemEx classificationsMenuItem;
    }
}
