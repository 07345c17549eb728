using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.UI.Controls;

namespace MailClient.UI.Forms
{
    public partial class formMail
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The window's parts: the tool strip with its buttons and their drop-downs, the main
        /// menu behind the menu button, and the message view below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip_Main = new MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.toolStripItemsLoader_Mail = new ToolStripItemsLoader(this.components);
            this.toolStripButton_Menu = new ControlToolStripButtonMenu();
            this.controlMessageDetail1 = new MailClient.UI.Controls.ControlMessageDetail.ControlMessageDetail();
            this.stripButton_Tag = new ToolStripSelectCategory();
            this.stripButton_Reply = new ToolStripEx();
            this.stripButton_ReplyAll = new ToolStripEx();
            this.stripButton_Forward = new ToolStripEx();
            this.stripButton_ForwardAsAttachment = new ToolStripEx();
            this.stripButton_ForwardAsOriginal = new ToolStripEx();
            this.stripButton_Resend = new ToolStripEx();
            this.stripButton_Delete = new ToolStripEx();
            this.stripButton_Previous = new ToolStripEx();
            this.stripButton_Next = new ToolStripEx();
            this.stripButton_Mark = new ToolStripEx();
            this.stripButton_FollowUp = new ToolStripEx();
            this.stripButton_MarkAsRead = new ToolStripEx();
            this.stripButton_MarkAsUnread = new ToolStripEx();
            this.stripButton_MoveToArchive = new ToolStripEx();
            this.stripButton_MoveToJunk = new ToolStripEx();
            this.stripButton_MoveToInbox = new ToolStripEx();
            this.stripButton_MoveToFolder = new ToolStripEx();
            this.stripButton_CopyToFolder = new ToolStripEx();
            this.stripButton_Print = new ToolStripEx();
            this.stripButton_CreateTaskFromMessage = new ToolStripEx();
            this.stripButton_CreateEventFromMessage = new ToolStripEx();
            this.stripButton_Snooze = new ToolStripEx();
            this.stripButton_WatchForReply = new ToolStripEx();
            this.stripButton_EditNote = new ToolStripEx();
            this.menuItem_Reply_ReplyAll = new ToolStripMenuItemEx();
            this.menuItem_Reply_ReplyWithQuickText = new ToolStripMenuItemEx();
            this.menuItem_Reply_ReplyWithAI = new ToolStripMenuItemEx();
            this.menuItem_ReplyAll_ReplyWithQuickText = new ToolStripMenuItemEx();
            this.menuItem_ReplyAll_ReplyWithAI = new ToolStripMenuItemEx();
            this.menuItem_Forward_Forward = new ToolStripMenuItemEx();
            this.menuItem_Forward_ForwardAsAttachment = new ToolStripMenuItemEx();
            this.menuItem_Forward_ForwardAsOriginal = new ToolStripMenuItemEx();
            this.menuItem_Forward_Resend = new ToolStripMenuItemEx();
            this.menuItem_Mark_FollowUp = new ToolStripMenuItemEx();
            this.menuItem_Mark_MarkAsRead = new ToolStripMenuItemEx();
            this.menuItem_Mark_MarkAsUnread = new ToolStripMenuItemEx();
            this.menuItem_Mark_MoveToArchive = new ToolStripMenuItemEx();
            this.menuItem_Mark_MoveToJunk = new ToolStripMenuItemEx();
            this.menuItem_Mark_MoveToInbox = new ToolStripMenuItemEx();
            this.menuItem_Main_File = new ToolStripMenuItemEx();
            this.menuItem_Main_File_SaveAs = new ToolStripMenuItemEx();
            this.menuItem_Main_File_Print = new ToolStripMenuItemEx();
            this.menuItem_Main_File_Close = new ToolStripMenuItemEx();
            this.menuItem_Edit = new ToolStripMenuItemEx();
            this.menuItem_Edit_Find = new ToolStripMenuItemEx();
            this.menuItem_View = new ToolStripMenuItemEx();
            this.menuItem_View_Previous = new ToolStripMenuItemEx();
            this.menuItem_View_Next = new ToolStripMenuItemEx();
            this.menuItem_Actions = new ToolStripMenuItemEx();
            this.menuItem_Actions_Reply = new ToolStripMenuItemEx();
            this.menuItem_Actions_ReplyAll = new ToolStripMenuItemEx();
            this.menuItem_Actions_Forward = new ToolStripMenuItemEx();
            this.menuItem_Actions_Forward1 = new ToolStripMenuItemEx();
            this.menuItem_Actions_ForwardAsAttachment = new ToolStripMenuItemEx();
            this.menuItem_Actions_ForwardAsOriginal = new ToolStripMenuItemEx();
            this.menuItem_Actions_Resend = new ToolStripMenuItemEx();
            this.menuItem_Actions_Delete = new ToolStripMenuItemEx();
            this.menuItem_Actions_MoveToFolder = new ToolStripMenuItemEx();
            this.menuItem_Actions_CopyToFolder = new ToolStripMenuItemEx();
            this.menuItem_Actions_MoveToArchive = new ToolStripMenuItemEx();
            this.menuItem_Actions_MoveToJunk = new ToolStripMenuItemEx();
            this.menuItem_Actions_MoveToInbox = new ToolStripMenuItemEx();
            this.menuItem_Actions_MarkAsRead = new ToolStripMenuItemEx();
            this.menuItem_Actions_MarkAsUnread = new ToolStripMenuItemEx();
            this.menuItem_Actions_Flag = new ToolStripMenuItemEx();
            this.menuItem_Actions_Tag = new ToolStripMenuItemEx();
            this.menuItem_Actions_Classification = new ToolStripMenuItemEx();
            this.menuItem_Actions_Snooze = new ToolStripMenuItemEx();
            this.menuItem_Context_WatchForReply = new ToolStripMenuItemEx();
            this.menuItem_Actions_Meeting = new ToolStripMenuItemEx();
            this.menuItem_Actions_Task = new ToolStripMenuItemEx();
            this.menuItem_Actions_EditNote = new ToolStripMenuItemEx();
            this.toolStrip_Main.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip_Main
            //
            this.toolStrip_Main.Dock = DockStyle.Top;
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Height = 40;
            this.toolStrip_Main.Controls.AddRange(new Control[] {
                this.stripButton_Reply,
                this.stripButton_ReplyAll,
                this.stripButton_Forward,
                this.stripButton_Delete,
                this.stripButton_MoveToArchive,
                this.stripButton_MoveToJunk,
                this.stripButton_MoveToInbox,
                this.stripButton_MoveToFolder,
                this.stripButton_CopyToFolder,
                this.stripButton_Mark,
                this.stripButton_FollowUp,
                this.stripButton_MarkAsRead,
                this.stripButton_MarkAsUnread,
                this.stripButton_Tag,
                this.stripButton_Print,
                this.stripButton_Previous,
                this.stripButton_Next,
                this.stripButton_ForwardAsAttachment,
                this.stripButton_ForwardAsOriginal,
                this.stripButton_Resend,
                this.stripButton_CreateTaskFromMessage,
                this.stripButton_CreateEventFromMessage,
                this.stripButton_Snooze,
                this.stripButton_WatchForReply,
                this.stripButton_EditNote,
                this.toolStripButton_Menu});
            this.stripButton_Reply.Name = "stripButton_Reply";
            this.stripButton_Reply.Text = "Reply";
            this.stripButton_Reply.Click += this.stripButton_Reply_Click;
            this.stripButton_Reply.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_ReplyAll.Name = "stripButton_ReplyAll";
            this.stripButton_ReplyAll.Text = "Reply all";
            this.stripButton_ReplyAll.Click += this.stripButton_ReplyAll_Click;
            this.stripButton_ReplyAll.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Forward.Name = "stripButton_Forward";
            this.stripButton_Forward.Text = "Forward";
            this.stripButton_Forward.Click += this.stripButton_Forward_Click;
            this.stripButton_Forward.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Delete.Name = "stripButton_Delete";
            this.stripButton_Delete.Text = "Delete";
            this.stripButton_Delete.Click += this.stripButton_Delete_Click;
            this.stripButton_Delete.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MoveToArchive.Name = "stripButton_MoveToArchive";
            this.stripButton_MoveToArchive.Text = "Archive";
            this.stripButton_MoveToArchive.Click += this.stripButton_MoveToArchive_Click;
            this.stripButton_MoveToArchive.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MoveToJunk.Name = "stripButton_MoveToJunk";
            this.stripButton_MoveToJunk.Text = "Junk";
            this.stripButton_MoveToJunk.Click += this.stripButton_MoveToJunk_Click;
            this.stripButton_MoveToJunk.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MoveToInbox.Name = "stripButton_MoveToInbox";
            this.stripButton_MoveToInbox.Text = "Not junk";
            this.stripButton_MoveToInbox.Click += this.stripButton_MoveToInbox_Click;
            this.stripButton_MoveToInbox.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MoveToFolder.Name = "stripButton_MoveToFolder";
            this.stripButton_MoveToFolder.Text = "Move to folder";
            this.stripButton_MoveToFolder.Click += this.stripButton_MoveToFolder_Click;
            this.stripButton_MoveToFolder.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_CopyToFolder.Name = "stripButton_CopyToFolder";
            this.stripButton_CopyToFolder.Text = "Copy to folder";
            this.stripButton_CopyToFolder.Click += this.stripButton_CopyToFolder_Click;
            this.stripButton_CopyToFolder.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Mark.Name = "stripButton_Mark";
            this.stripButton_Mark.Text = "Mark";
            this.stripButton_Mark.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_FollowUp.Name = "stripButton_FollowUp";
            this.stripButton_FollowUp.Text = "Follow up";
            this.stripButton_FollowUp.Click += this.stripButton_FollowUp_Click;
            this.stripButton_FollowUp.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MarkAsRead.Name = "stripButton_MarkAsRead";
            this.stripButton_MarkAsRead.Text = "Mark as read";
            this.stripButton_MarkAsRead.Click += this.stripButton_MarkAsRead_Click;
            this.stripButton_MarkAsRead.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MarkAsUnread.Name = "stripButton_MarkAsUnread";
            this.stripButton_MarkAsUnread.Text = "Mark as unread";
            this.stripButton_MarkAsUnread.Click += this.stripButton_MarkAsUnread_Click;
            this.stripButton_MarkAsUnread.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Tag.Name = "stripButton_Tag";
            this.stripButton_Tag.Text = "Tag";
            this.stripButton_Print.Name = "stripButton_Print";
            this.stripButton_Print.Text = "Print";
            this.stripButton_Print.Click += this.stripButton_Print_Click;
            this.stripButton_Print.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Previous.Name = "stripButton_Previous";
            this.stripButton_Previous.Text = "Previous";
            this.stripButton_Previous.Click += this.stripButton_Previous_Click;
            this.stripButton_Previous.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Next.Name = "stripButton_Next";
            this.stripButton_Next.Text = "Next";
            this.stripButton_Next.Click += this.stripButton_Next_Click;
            this.stripButton_Next.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_ForwardAsAttachment.Name = "stripButton_ForwardAsAttachment";
            this.stripButton_ForwardAsAttachment.Text = "Forward as attachment";
            this.stripButton_ForwardAsAttachment.Click += this.stripButton_ForwardAsAttachment_Click;
            this.stripButton_ForwardAsAttachment.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_ForwardAsOriginal.Name = "stripButton_ForwardAsOriginal";
            this.stripButton_ForwardAsOriginal.Text = "Forward as original";
            this.stripButton_ForwardAsOriginal.Click += this.stripButton_ForwardAsOriginal_Click;
            this.stripButton_ForwardAsOriginal.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Resend.Name = "stripButton_Resend";
            this.stripButton_Resend.Text = "Resend";
            this.stripButton_Resend.Click += this.stripButton_Resend_Click;
            this.stripButton_Resend.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_CreateTaskFromMessage.Name = "stripButton_CreateTaskFromMessage";
            this.stripButton_CreateTaskFromMessage.Text = "Create task";
            this.stripButton_CreateTaskFromMessage.Click += this.stripButton_CreateTaskFromMessage_Click;
            this.stripButton_CreateTaskFromMessage.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_CreateEventFromMessage.Name = "stripButton_CreateEventFromMessage";
            this.stripButton_CreateEventFromMessage.Text = "Create event";
            this.stripButton_CreateEventFromMessage.Click += this.stripButton_CreateEventFromMessage_Click;
            this.stripButton_CreateEventFromMessage.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_Snooze.Name = "stripButton_Snooze";
            this.stripButton_Snooze.Text = "Snooze";
            this.stripButton_Snooze.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_WatchForReply.Name = "stripButton_WatchForReply";
            this.stripButton_WatchForReply.Text = "Watch for reply";
            this.stripButton_WatchForReply.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_EditNote.Name = "stripButton_EditNote";
            this.stripButton_EditNote.Text = "Note";
            this.stripButton_EditNote.Click += this.stripButton_EditNote_Click;
            this.stripButton_EditNote.Style = ButtonDisplayStyle.ImageAndText;
            this.stripButton_MoveToArchive.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_ForwardAsAttachment.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_ForwardAsOriginal.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_Resend.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_CreateTaskFromMessage.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_CreateEventFromMessage.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_Snooze.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_WatchForReply.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_EditNote.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_MarkAsRead.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_MarkAsUnread.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_MoveToInbox.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_FollowUp.Visibility = ToolStripItemVisibility.Collapse;
            this.stripButton_CopyToFolder.Visibility = ToolStripItemVisibility.Collapse;
            this.toolStripButton_Menu.Name = "toolStripButton_Menu";
            this.toolStripButton_Menu.Text = "Menu";
            this.toolStripButton_Menu.Position = ToolStripItemPosition.Right;
            this.menuItem_Reply_ReplyAll.Name = "menuItem_Reply_ReplyAll";
            this.menuItem_Reply_ReplyAll.Text = "Reply all";
            this.menuItem_Reply_ReplyAll.Click += this.stripButton_ReplyAll_Click;
            this.stripButton_Reply.DropDownItems.Add(this.menuItem_Reply_ReplyAll);
            this.menuItem_Reply_ReplyWithQuickText.Name = "menuItem_Reply_ReplyWithQuickText";
            this.menuItem_Reply_ReplyWithQuickText.Text = "Reply with quick text";
            this.stripButton_Reply.DropDownItems.Add(this.menuItem_Reply_ReplyWithQuickText);
            this.menuItem_Reply_ReplyWithQuickText.DropDownItems.Add(new ToolStripMenuItemEx(string.Empty));
            this.menuItem_Reply_ReplyWithQuickText.DropDownOpening += this.menuItem_ReplyWithQuickText_DropDownOpening;
            this.menuItem_Reply_ReplyWithAI.Name = "menuItem_Reply_ReplyWithAI";
            this.menuItem_Reply_ReplyWithAI.Text = "Reply with AI";
            this.stripButton_Reply.DropDownItems.Add(this.menuItem_Reply_ReplyWithAI);
            this.menuItem_ReplyAll_ReplyWithQuickText.Name = "menuItem_ReplyAll_ReplyWithQuickText";
            this.menuItem_ReplyAll_ReplyWithQuickText.Text = "Reply all with quick text";
            this.stripButton_ReplyAll.DropDownItems.Add(this.menuItem_ReplyAll_ReplyWithQuickText);
            this.menuItem_ReplyAll_ReplyWithQuickText.DropDownItems.Add(new ToolStripMenuItemEx(string.Empty));
            this.menuItem_ReplyAll_ReplyWithQuickText.DropDownOpening += this.menuItem_ReplyWithQuickText_DropDownOpening;
            this.menuItem_ReplyAll_ReplyWithAI.Name = "menuItem_ReplyAll_ReplyWithAI";
            this.menuItem_ReplyAll_ReplyWithAI.Text = "Reply all with AI";
            this.stripButton_ReplyAll.DropDownItems.Add(this.menuItem_ReplyAll_ReplyWithAI);
            this.menuItem_Forward_Forward.Name = "menuItem_Forward_Forward";
            this.menuItem_Forward_Forward.Text = "Forward";
            this.menuItem_Forward_Forward.Click += this.stripButton_Forward_Click;
            this.stripButton_Forward.DropDownItems.Add(this.menuItem_Forward_Forward);
            this.menuItem_Forward_ForwardAsAttachment.Name = "menuItem_Forward_ForwardAsAttachment";
            this.menuItem_Forward_ForwardAsAttachment.Text = "Forward as attachment";
            this.menuItem_Forward_ForwardAsAttachment.Click += this.stripButton_ForwardAsAttachment_Click;
            this.stripButton_Forward.DropDownItems.Add(this.menuItem_Forward_ForwardAsAttachment);
            this.menuItem_Forward_ForwardAsOriginal.Name = "menuItem_Forward_ForwardAsOriginal";
            this.menuItem_Forward_ForwardAsOriginal.Text = "Forward as original";
            this.menuItem_Forward_ForwardAsOriginal.Click += this.stripButton_ForwardAsOriginal_Click;
            this.stripButton_Forward.DropDownItems.Add(this.menuItem_Forward_ForwardAsOriginal);
            this.menuItem_Forward_Resend.Name = "menuItem_Forward_Resend";
            this.menuItem_Forward_Resend.Text = "Resend";
            this.menuItem_Forward_Resend.Click += this.stripButton_Resend_Click;
            this.stripButton_Forward.DropDownItems.Add(this.menuItem_Forward_Resend);
            this.menuItem_Mark_FollowUp.Name = "menuItem_Mark_FollowUp";
            this.menuItem_Mark_FollowUp.Text = "Follow up";
            this.menuItem_Mark_FollowUp.Click += this.stripButton_FollowUp_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_FollowUp);
            this.menuItem_Mark_MarkAsRead.Name = "menuItem_Mark_MarkAsRead";
            this.menuItem_Mark_MarkAsRead.Text = "Mark as read";
            this.menuItem_Mark_MarkAsRead.Click += this.stripButton_MarkAsRead_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_MarkAsRead);
            this.menuItem_Mark_MarkAsUnread.Name = "menuItem_Mark_MarkAsUnread";
            this.menuItem_Mark_MarkAsUnread.Text = "Mark as unread";
            this.menuItem_Mark_MarkAsUnread.Click += this.stripButton_MarkAsUnread_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_MarkAsUnread);
            this.menuItem_Mark_MoveToArchive.Name = "menuItem_Mark_MoveToArchive";
            this.menuItem_Mark_MoveToArchive.Text = "Archive";
            this.menuItem_Mark_MoveToArchive.Click += this.stripButton_MoveToArchive_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_MoveToArchive);
            this.menuItem_Mark_MoveToJunk.Name = "menuItem_Mark_MoveToJunk";
            this.menuItem_Mark_MoveToJunk.Text = "Junk";
            this.menuItem_Mark_MoveToJunk.Click += this.stripButton_MoveToJunk_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_MoveToJunk);
            this.menuItem_Mark_MoveToInbox.Name = "menuItem_Mark_MoveToInbox";
            this.menuItem_Mark_MoveToInbox.Text = "Not junk";
            this.menuItem_Mark_MoveToInbox.Click += this.stripButton_MoveToInbox_Click;
            this.stripButton_Mark.DropDownItems.Add(this.menuItem_Mark_MoveToInbox);
            this.menuItem_Main_File.Name = "menuItem_Main_File";
            this.menuItem_Main_File.Text = "File";
            this.toolStripButton_Menu.DropDownItems.Add(this.menuItem_Main_File);
            this.menuItem_Main_File_SaveAs.Name = "menuItem_Main_File_SaveAs";
            this.menuItem_Main_File_SaveAs.Text = "Save as…";
            this.menuItem_Main_File_SaveAs.Click += this.menuItem_Main_File_SaveAs_Click;
            this.menuItem_Main_File.DropDownItems.Add(this.menuItem_Main_File_SaveAs);
            this.menuItem_Main_File_Print.Name = "menuItem_Main_File_Print";
            this.menuItem_Main_File_Print.Text = "Print…";
            this.menuItem_Main_File_Print.Click += this.stripButton_Print_Click;
            this.menuItem_Main_File.DropDownItems.Add(this.menuItem_Main_File_Print);
            this.menuItem_Main_File_Close.Name = "menuItem_Main_File_Close";
            this.menuItem_Main_File_Close.Text = "Close";
            this.menuItem_Main_File_Close.Click += this.menuItem_Main_File_Close_Click;
            this.menuItem_Main_File.DropDownItems.Add(this.menuItem_Main_File_Close);
            this.menuItem_Edit.Name = "menuItem_Edit";
            this.menuItem_Edit.Text = "Edit";
            this.toolStripButton_Menu.DropDownItems.Add(this.menuItem_Edit);
            this.menuItem_Edit_Find.Name = "menuItem_Edit_Find";
            this.menuItem_Edit_Find.Text = "Find…";
            this.menuItem_Edit_Find.Click += this.menuItem_Edit_Find_Click;
            this.menuItem_Edit.DropDownItems.Add(this.menuItem_Edit_Find);
            this.menuItem_View.Name = "menuItem_View";
            this.menuItem_View.Text = "View";
            this.toolStripButton_Menu.DropDownItems.Add(this.menuItem_View);
            this.menuItem_View_Previous.Name = "menuItem_View_Previous";
            this.menuItem_View_Previous.Text = "Previous";
            this.menuItem_View_Previous.Click += this.stripButton_Previous_Click;
            this.menuItem_View.DropDownItems.Add(this.menuItem_View_Previous);
            this.menuItem_View_Next.Name = "menuItem_View_Next";
            this.menuItem_View_Next.Text = "Next";
            this.menuItem_View_Next.Click += this.stripButton_Next_Click;
            this.menuItem_View.DropDownItems.Add(this.menuItem_View_Next);
            this.menuItem_Actions.Name = "menuItem_Actions";
            this.menuItem_Actions.Text = "Actions";
            this.toolStripButton_Menu.DropDownItems.Add(this.menuItem_Actions);
            this.menuItem_Actions_Reply.Name = "menuItem_Actions_Reply";
            this.menuItem_Actions_Reply.Text = "Reply";
            this.menuItem_Actions_Reply.Click += this.stripButton_Reply_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Reply);
            this.menuItem_Actions_ReplyAll.Name = "menuItem_Actions_ReplyAll";
            this.menuItem_Actions_ReplyAll.Text = "Reply all";
            this.menuItem_Actions_ReplyAll.Click += this.stripButton_ReplyAll_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_ReplyAll);
            this.menuItem_Actions_Forward.Name = "menuItem_Actions_Forward";
            this.menuItem_Actions_Forward.Text = "Forward";
            this.menuItem_Actions_Forward.Click += this.stripButton_Forward_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Forward);
            this.menuItem_Actions_Forward1.Name = "menuItem_Actions_Forward1";
            this.menuItem_Actions_Forward1.Text = "Forward as";
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Forward1);
            this.menuItem_Actions_ForwardAsAttachment.Name = "menuItem_Actions_ForwardAsAttachment";
            this.menuItem_Actions_ForwardAsAttachment.Text = "Attachment";
            this.menuItem_Actions_ForwardAsAttachment.Click += this.stripButton_ForwardAsAttachment_Click;
            this.menuItem_Actions_Forward1.DropDownItems.Add(this.menuItem_Actions_ForwardAsAttachment);
            this.menuItem_Actions_ForwardAsOriginal.Name = "menuItem_Actions_ForwardAsOriginal";
            this.menuItem_Actions_ForwardAsOriginal.Text = "Original message";
            this.menuItem_Actions_ForwardAsOriginal.Click += this.stripButton_ForwardAsOriginal_Click;
            this.menuItem_Actions_Forward1.DropDownItems.Add(this.menuItem_Actions_ForwardAsOriginal);
            this.menuItem_Actions_Resend.Name = "menuItem_Actions_Resend";
            this.menuItem_Actions_Resend.Text = "Resend";
            this.menuItem_Actions_Resend.Click += this.stripButton_Resend_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Resend);
            this.menuItem_Actions_Delete.Name = "menuItem_Actions_Delete";
            this.menuItem_Actions_Delete.Text = "Delete";
            this.menuItem_Actions_Delete.Click += this.stripButton_Delete_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Delete);
            this.menuItem_Actions_MoveToFolder.Name = "menuItem_Actions_MoveToFolder";
            this.menuItem_Actions_MoveToFolder.Text = "Move to folder…";
            this.menuItem_Actions_MoveToFolder.Click += this.stripButton_MoveToFolder_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MoveToFolder);
            this.menuItem_Actions_CopyToFolder.Name = "menuItem_Actions_CopyToFolder";
            this.menuItem_Actions_CopyToFolder.Text = "Copy to folder…";
            this.menuItem_Actions_CopyToFolder.Click += this.stripButton_CopyToFolder_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_CopyToFolder);
            this.menuItem_Actions_MoveToArchive.Name = "menuItem_Actions_MoveToArchive";
            this.menuItem_Actions_MoveToArchive.Text = "Archive";
            this.menuItem_Actions_MoveToArchive.Click += this.stripButton_MoveToArchive_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MoveToArchive);
            this.menuItem_Actions_MoveToJunk.Name = "menuItem_Actions_MoveToJunk";
            this.menuItem_Actions_MoveToJunk.Text = "Junk";
            this.menuItem_Actions_MoveToJunk.Click += this.stripButton_MoveToJunk_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MoveToJunk);
            this.menuItem_Actions_MoveToInbox.Name = "menuItem_Actions_MoveToInbox";
            this.menuItem_Actions_MoveToInbox.Text = "Not junk";
            this.menuItem_Actions_MoveToInbox.Click += this.stripButton_MoveToInbox_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MoveToInbox);
            this.menuItem_Actions_MarkAsRead.Name = "menuItem_Actions_MarkAsRead";
            this.menuItem_Actions_MarkAsRead.Text = "Mark as read";
            this.menuItem_Actions_MarkAsRead.Click += this.stripButton_MarkAsRead_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MarkAsRead);
            this.menuItem_Actions_MarkAsUnread.Name = "menuItem_Actions_MarkAsUnread";
            this.menuItem_Actions_MarkAsUnread.Text = "Mark as unread";
            this.menuItem_Actions_MarkAsUnread.Click += this.stripButton_MarkAsUnread_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_MarkAsUnread);
            this.menuItem_Actions_Flag.Name = "menuItem_Actions_Flag";
            this.menuItem_Actions_Flag.Text = "Follow up";
            this.menuItem_Actions_Flag.Click += this.stripButton_FollowUp_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Flag);
            this.menuItem_Actions_Tag.Name = "menuItem_Actions_Tag";
            this.menuItem_Actions_Tag.Text = "Tag";
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Tag);
            this.menuItem_Actions_Classification.Name = "menuItem_Actions_Classification";
            this.menuItem_Actions_Classification.Text = "Classification";
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Classification);
            this.menuItem_Actions_Snooze.Name = "menuItem_Actions_Snooze";
            this.menuItem_Actions_Snooze.Text = "Snooze";
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Snooze);
            this.menuItem_Context_WatchForReply.Name = "menuItem_Context_WatchForReply";
            this.menuItem_Context_WatchForReply.Text = "Watch for reply";
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Context_WatchForReply);
            this.menuItem_Actions_Meeting.Name = "menuItem_Actions_Meeting";
            this.menuItem_Actions_Meeting.Text = "Create event";
            this.menuItem_Actions_Meeting.Click += this.stripButton_CreateEventFromMessage_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Meeting);
            this.menuItem_Actions_Task.Name = "menuItem_Actions_Task";
            this.menuItem_Actions_Task.Text = "Create task";
            this.menuItem_Actions_Task.Click += this.stripButton_CreateTaskFromMessage_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_Task);
            this.menuItem_Actions_EditNote.Name = "menuItem_Actions_EditNote";
            this.menuItem_Actions_EditNote.Text = "Note";
            this.menuItem_Actions_EditNote.Click += this.stripButton_EditNote_Click;
            this.menuItem_Actions.DropDownItems.Add(this.menuItem_Actions_EditNote);
            //
            // toolStripItemsLoader_Mail
            //
            this.toolStripItemsLoader_Mail.ToolStrip = this.toolStrip_Main;
            this.toolStripItemsLoader_Mail.SettingsKey = "toolStripItems_Mail";
            //
            // controlMessageDetail1
            //
            this.controlMessageDetail1.Dock = DockStyle.Fill;
            this.controlMessageDetail1.Name = "controlMessageDetail1";
            //
            // formMail
            //
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.Controls.Add(this.controlMessageDetail1);
            this.Controls.Add(this.toolStrip_Main);
            this.KeyPreview = true;
            this.Name = "formMail";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += this.formMail_Load;
            this.toolStrip_Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip toolStrip_Main;
        private ToolStripItemsLoader toolStripItemsLoader_Mail;
        private ControlToolStripButtonMenu toolStripButton_Menu;
        private MailClient.UI.Controls.ControlMessageDetail.ControlMessageDetail controlMessageDetail1;
        private ToolStripSelectCategory stripButton_Tag;
        private ToolStripEx stripButton_Reply;
        private ToolStripEx stripButton_ReplyAll;
        private ToolStripEx stripButton_Forward;
        private ToolStripEx stripButton_ForwardAsAttachment;
        private ToolStripEx stripButton_ForwardAsOriginal;
        private ToolStripEx stripButton_Resend;
        private ToolStripEx stripButton_Delete;
        private ToolStripEx stripButton_Previous;
        private ToolStripEx stripButton_Next;
        private ToolStripEx stripButton_Mark;
        private ToolStripEx stripButton_FollowUp;
        private ToolStripEx stripButton_MarkAsRead;
        private ToolStripEx stripButton_MarkAsUnread;
        private ToolStripEx stripButton_MoveToArchive;
        private ToolStripEx stripButton_MoveToJunk;
        private ToolStripEx stripButton_MoveToInbox;
        private ToolStripEx stripButton_MoveToFolder;
        private ToolStripEx stripButton_CopyToFolder;
        private ToolStripEx stripButton_Print;
        private ToolStripEx stripButton_CreateTaskFromMessage;
        private ToolStripEx stripButton_CreateEventFromMessage;
        private ToolStripEx stripButton_Snooze;
        private ToolStripEx stripButton_WatchForReply;
        private ToolStripEx stripButton_EditNote;
        private ToolStripMenuItemEx menuItem_Reply_ReplyAll;
        private ToolStripMenuItemEx menuItem_Reply_ReplyWithQuickText;
        private ToolStripMenuItemEx menuItem_Reply_ReplyWithAI;
        private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithQuickText;
        private ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI;
        private ToolStripMenuItemEx menuItem_Forward_Forward;
        private ToolStripMenuItemEx menuItem_Forward_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_Forward_ForwardAsOriginal;
        private ToolStripMenuItemEx menuItem_Forward_Resend;
        private ToolStripMenuItemEx menuItem_Mark_FollowUp;
        private ToolStripMenuItemEx menuItem_Mark_MarkAsRead;
        private ToolStripMenuItemEx menuItem_Mark_MarkAsUnread;
        private ToolStripMenuItemEx menuItem_Mark_MoveToArchive;
        private ToolStripMenuItemEx menuItem_Mark_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Mark_MoveToInbox;
        private ToolStripMenuItemEx menuItem_Main_File;
        private ToolStripMenuItemEx menuItem_Main_File_SaveAs;
        private ToolStripMenuItemEx menuItem_Main_File_Print;
        private ToolStripMenuItemEx menuItem_Main_File_Close;
        private ToolStripMenuItemEx menuItem_Edit;
        private ToolStripMenuItemEx menuItem_Edit_Find;
        private ToolStripMenuItemEx menuItem_View;
        private ToolStripMenuItemEx menuItem_View_Previous;
        private ToolStripMenuItemEx menuItem_View_Next;
        private ToolStripMenuItemEx menuItem_Actions;
        private ToolStripMenuItemEx menuItem_Actions_Reply;
        private ToolStripMenuItemEx menuItem_Actions_ReplyAll;
        private ToolStripMenuItemEx menuItem_Actions_Forward;
        private ToolStripMenuItemEx menuItem_Actions_Forward1;
        private ToolStripMenuItemEx menuItem_Actions_ForwardAsAttachment;
        private ToolStripMenuItemEx menuItem_Actions_ForwardAsOriginal;
        private ToolStripMenuItemEx menuItem_Actions_Resend;
        private ToolStripMenuItemEx menuItem_Actions_Delete;
        private ToolStripMenuItemEx menuItem_Actions_MoveToFolder;
        private ToolStripMenuItemEx menuItem_Actions_CopyToFolder;
        private ToolStripMenuItemEx menuItem_Actions_MoveToArchive;
        private ToolStripMenuItemEx menuItem_Actions_MoveToJunk;
        private ToolStripMenuItemEx menuItem_Actions_MoveToInbox;
        private ToolStripMenuItemEx menuItem_Actions_MarkAsRead;
        private ToolStripMenuItemEx menuItem_Actions_MarkAsUnread;
        private ToolStripMenuItemEx menuItem_Actions_Flag;
        private ToolStripMenuItemEx menuItem_Actions_Tag;
        private ToolStripMenuItemEx menuItem_Actions_Classification;
        private ToolStripMenuItemEx menuItem_Actions_Snooze;
        private ToolStripMenuItemEx menuItem_Context_WatchForReply;
        private ToolStripMenuItemEx menuItem_Actions_Meeting;
        private ToolStripMenuItemEx menuItem_Actions_Task;
        private ToolStripMenuItemEx menuItem_Actions_EditNote;
    }
}
