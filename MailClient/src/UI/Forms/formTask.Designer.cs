using System.Drawing;
using System.Windows.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlButtons;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.UI.Categories;
using MailClient.UI.Controls;
using MailClient.UI.Controls.TextBox;
using MailClient.UI.Controls.ToolStripButtons;

namespace MailClient.UI.Forms
{
    public partial class formTask
    {
        /// <summary>The window's main action: save and close.</summary>
        private ControlToolStripButton stripButton_ActionButton;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            controlToolStrip_Caption = new ControlToolStrip();
            toolStripButton_Menu = new ControlToolStripButtonMenu();
            stripButton_ActionButton = new ControlToolStripButton();
            stripButtonTaskFolders_Folder = new ControlToolStripButtonTaskFolders();
            stripButton_Attachment = new ControlToolStripButton();
            stripButton_Signatures = new ControlToolStripButton();
            stripButton_QuickTexts = new ControlToolStripButton();
            stripSeparator_SignaturesQuickTexts = new ControlToolStripSeparator();
            menuItem_Menu_File = new ToolStripMenuItemEx();
            menuItem_Menu_File_Save = new ToolStripMenuItemEx();
            menuItem_Menu_File_SaveAs = new ToolStripMenuItemEx();
            toolStripSeparator1 = new ToolStripSeparator();
            menuItem_Menu_File_Print = new ToolStripMenuItemEx();
            toolStripSeparator2 = new ToolStripSeparator();
            menuItem_Menu_File_Close = new ToolStripMenuItemEx();
            menuItem_Menu_Task = new ToolStripMenuItemEx();
            menuItem_Menu_Task_Tag = new ToolStripSelectCategory();
            toolStripSeparator3 = new ToolStripSeparator();
            menuItem_Menu_Task_Reply = new ToolStripMenuItemEx();
            menuItem_Menu_Task_ReplyAll = new ToolStripMenuItemEx();
            menuItem_Menu_Task_Forward = new ToolStripMenuItemEx();
            menuItem_Menu_Task_ForwardAsICal = new ToolStripMenuItemEx();
            menuItem_Menu_Task_SendEmail = new ToolStripMenuItemEx();
            toolStripSeparator4 = new ToolStripSeparator();
            menuItem_Menu_Task_CopyToFolder = new ToolStripMenuItemEx();
            menuItem_Menu_Task_MoveToFolder = new ToolStripMenuItemEx();
            toolStripSeparator5 = new ToolStripSeparator();
            menuItem_Menu_Task_ShowAsIcal = new ToolStripMenuItemEx();
            toolStripSeparator6 = new ToolStripSeparator();
            menuItem_Menu_Task_Delete = new ToolStripMenuItemEx();
            menuItem_Menu_Tools = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_SpellCheckLanguage = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_UseAutomaticSpellCheck = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_CheckSpelling = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_NextMisspelled = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_MarkAllMisspelled = new ToolStripMenuItemEx();
            separator_Menu_Tools_Translate = new ToolStripSeparator();
            menuItem_Menu_Tools_Translate = new ToolStripMenuItemEx();
            contextMenuPartStatus = new ContextMenuStripEx();
            menuItem_PartStatus_Accepted = new ToolStripMenuItemEx();
            menuItem_PartStatus_Declined = new ToolStripMenuItemEx();
            menuItem_PartStatus_Tentative = new ToolStripMenuItemEx();
            menuItem_PartStatus_Completed = new ToolStripMenuItemEx();
            menuItem_PartStatus_InProgress = new ToolStripMenuItemEx();
            tableLayoutPanel_Main = new TableLayoutPanelEx();
            label_Title = new RightAlignedLabel();
            text_General_Subject = new ControlSpellCheckTextBox();
            label_Location = new RightAlignedLabel();
            text_General_Location = new ControlLocationTextBox();
            label_Start = new RightAlignedLabel();
            date_General_StartDate = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            label_Due = new RightAlignedLabel();
            date_General_DueDate = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            label_Status = new RightAlignedLabel();
            tableLayoutPanel2 = new TableLayoutPanelEx();
            combo_General_Status = new ComboBoxWithDataGrid();
            label_Complete = new RightAlignedLabel();
            numeric_General_Percent = new ComboBoxPercentage();
            check_Private = new ControlCheckBox();
            label_Reminder = new RightAlignedLabel();
            tableLayout_Assign = new TableLayoutPanelEx();
            date_General_ReminderDate = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            date_General_ReminderTime = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            label_AssignTo = new RightAlignedLabel();
            controlAttendeeTextBox = new ControlAttendeeTextBox();
            controlDisplayContactContainer = new ControlDisplayContactContainer();
            label_Recurrence = new RightAlignedLabel();
            comboRecurrence = new ComboRecurrence();
            label_Category = new RightAlignedLabel();
            combo_General_Category = new ComboBoxCategory();
            label_Attachments = new RightAlignedLabel();
            controlAttachments = new ControlAttachmentsNonMail();
            toolStripButton_BrowseFiles = new ControlButton();
            label_Notes = new RightAlignedLabel();
            text_General_Description = new controlMessageEditor();
            linkLabel_AdvancedOptions = new LinkLabelEx();
            toolStripItemsLoader_HtmlEditor = new ToolStripItemsLoader(components);
            realPosition1 = new RealPosition(components);

            SuspendLayout();

            controlToolStrip_Caption.Dock = DockStyle.Top;
            controlToolStrip_Caption.Name = "controlToolStrip_Caption";
            controlToolStrip_Caption.Height = 32;
            toolStripButton_Menu.Name = "toolStripButton_Menu";
            toolStripButton_Menu.Text = Resources.UI.ScheduleForms.Menu;
            toolStripButton_Menu.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Menu_File, menuItem_Menu_Task, menuItem_Menu_Tools });
            stripButton_ActionButton.Name = "stripButton_ActionButton";
            stripButton_ActionButton.Text = Resources.UI.ScheduleForms.SaveAndClose;
            stripButton_ActionButton.Style = ButtonDisplayStyle.ImageAndText;
            stripButton_ActionButton.Click += stripButton_ActionButton_Click;
            stripButtonTaskFolders_Folder.Name = "stripButtonTaskFolders_Folder";
            stripButtonTaskFolders_Folder.Style = ButtonDisplayStyle.Text;
            controlToolStrip_Caption.Items.AddRange(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem[] { toolStripButton_Menu, stripButton_ActionButton, menuItem_Menu_Task_Tag, stripButtonTaskFolders_Folder });

            stripButton_Attachment.Name = "stripButton_Attachment";
            stripButton_Attachment.Text = Resources.UI.ScheduleForms.Attachments;
            stripButton_Attachment.GroupKey = "Attachment";
            stripButton_Attachment.Click += toolStripButton_BrowseFiles_Click;
            stripButton_Signatures.Name = "stripButton_Signatures";
            stripButton_Signatures.Text = Resources.UI.ScheduleForms.Signatures;
            stripButton_Signatures.GroupKey = "QuickTexts";
            stripButton_QuickTexts.Name = "stripButton_QuickTexts";
            stripButton_QuickTexts.Text = Resources.UI.ScheduleForms.QuickTexts;
            stripButton_QuickTexts.GroupKey = "QuickTexts";
            stripSeparator_SignaturesQuickTexts.Name = "stripSeparator_SignaturesQuickTexts";
            stripSeparator_SignaturesQuickTexts.GroupKey = "QuickTexts";

            menuItem_Menu_File.Text = Resources.UI.ScheduleForms.File;
            menuItem_Menu_File.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Menu_File_Save, menuItem_Menu_File_SaveAs, toolStripSeparator1, menuItem_Menu_File_Print, toolStripSeparator2, menuItem_Menu_File_Close });
            menuItem_Menu_File_Save.Text = Resources.UI.ScheduleForms.Save;
            menuItem_Menu_File_Save.ShortcutKeys = Keys.Control | Keys.S;
            menuItem_Menu_File_Save.Click += menuItem_Menu_File_Save_Click;
            menuItem_Menu_File_SaveAs.Text = Resources.UI.ScheduleForms.SaveAs;
            menuItem_Menu_File_SaveAs.Click += menuItem_Menu_File_SaveAs_Click;
            menuItem_Menu_File_Print.Text = Resources.UI.ScheduleForms.Print;
            menuItem_Menu_File_Print.Visible = false;
            toolStripSeparator2.Visible = false;
            menuItem_Menu_File_Close.Text = Resources.UI.ScheduleForms.Close;
            menuItem_Menu_File_Close.Click += (sender, e) => Close();
            menuItem_Menu_Task.Text = Resources.UI.ScheduleForms.Task;
            menuItem_Menu_Task.DropDownItems.AddRange(new ToolStripItem[] { toolStripSeparator3, menuItem_Menu_Task_Reply, menuItem_Menu_Task_ReplyAll, menuItem_Menu_Task_Forward, menuItem_Menu_Task_ForwardAsICal, menuItem_Menu_Task_SendEmail, toolStripSeparator4, menuItem_Menu_Task_CopyToFolder, menuItem_Menu_Task_MoveToFolder, toolStripSeparator5, menuItem_Menu_Task_ShowAsIcal, toolStripSeparator6, menuItem_Menu_Task_Delete });
            menuItem_Menu_Task_Tag.Name = "menuItem_Menu_Task_Tag";
            menuItem_Menu_Task_Tag.CategoriesChanged += menuItem_Menu_Task_Tag_CategoriesChanged;
            menuItem_Menu_Task_Tag.Text = Resources.UI.ScheduleForms.Categories;
            foreach (var hidden in new ToolStripItem[] { toolStripSeparator3, menuItem_Menu_Task_Reply, menuItem_Menu_Task_ReplyAll, menuItem_Menu_Task_Forward, menuItem_Menu_Task_ForwardAsICal, menuItem_Menu_Task_SendEmail })
                hidden.Visible = false;
            menuItem_Menu_Task_Reply.Text = Resources.UI.ScheduleForms.Reply;
            menuItem_Menu_Task_ReplyAll.Text = Resources.UI.ScheduleForms.ReplyAll;
            menuItem_Menu_Task_Forward.Text = Resources.UI.ScheduleForms.Forward;
            menuItem_Menu_Task_ForwardAsICal.Text = Resources.UI.ScheduleForms.ForwardAsICal;
            menuItem_Menu_Task_SendEmail.Text = Resources.UI.ScheduleForms.SendEmail;
            menuItem_Menu_Task_CopyToFolder.Text = Resources.UI.ScheduleForms.CopyToFolder;
            menuItem_Menu_Task_MoveToFolder.Text = Resources.UI.ScheduleForms.MoveToFolder;
            menuItem_Menu_Task_ShowAsIcal.Text = Resources.UI.ScheduleForms.ShowAsICal;
            menuItem_Menu_Task_ShowAsIcal.Click += menuItem_Menu_Task_ShowAsIcal_Click;
            menuItem_Menu_Task_Delete.Text = Resources.UI.ScheduleForms.Delete;
            menuItem_Menu_Task_Delete.Click += menuItem_Menu_Task_Delete_Click;
            menuItem_Menu_Tools.Text = Resources.UI.ScheduleForms.Tools;
            menuItem_Menu_Tools.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Menu_Tools_SpellCheckLanguage, menuItem_Menu_Tools_UseAutomaticSpellCheck, menuItem_Menu_Tools_CheckSpelling, menuItem_Menu_Tools_NextMisspelled, menuItem_Menu_Tools_MarkAllMisspelled, separator_Menu_Tools_Translate, menuItem_Menu_Tools_Translate });
            menuItem_Menu_Tools_SpellCheckLanguage.Text = Resources.UI.ScheduleForms.SpellCheckLanguage;
            menuItem_Menu_Tools_SpellCheckLanguage.Visible = false;
            menuItem_Menu_Tools_UseAutomaticSpellCheck.Text = Resources.UI.ScheduleForms.UseAutomaticSpellCheck;
            menuItem_Menu_Tools_UseAutomaticSpellCheck.Visible = false;
            menuItem_Menu_Tools_CheckSpelling.Text = Resources.UI.ScheduleForms.CheckSpelling;
            menuItem_Menu_Tools_CheckSpelling.Click += (sender, e) => text_General_Description.ShowSpellCheckForm();
            menuItem_Menu_Tools_NextMisspelled.Text = Resources.UI.ScheduleForms.NextMisspelled;
            menuItem_Menu_Tools_NextMisspelled.Visible = false;
            menuItem_Menu_Tools_MarkAllMisspelled.Text = Resources.UI.ScheduleForms.MarkAllMisspelled;
            menuItem_Menu_Tools_MarkAllMisspelled.Click += (sender, e) => text_General_Description.RecheckSpelling();
            menuItem_Menu_Tools_Translate.Text = Resources.UI.ScheduleForms.Translate;
            separator_Menu_Tools_Translate.Visible = menuItem_Menu_Tools_Translate.Visible = false;

            contextMenuPartStatus.Items.AddRange(new ToolStripItem[] { menuItem_PartStatus_Accepted, menuItem_PartStatus_Tentative, menuItem_PartStatus_Declined, menuItem_PartStatus_InProgress, menuItem_PartStatus_Completed });
            menuItem_PartStatus_Accepted.Text = Resources.UI.ScheduleForms.Accepted;
            menuItem_PartStatus_Tentative.Text = Resources.UI.ScheduleForms.Tentative;
            menuItem_PartStatus_Declined.Text = Resources.UI.ScheduleForms.Declined;
            menuItem_PartStatus_InProgress.Text = Resources.UI.ScheduleForms.InProgress;
            menuItem_PartStatus_Completed.Text = Resources.UI.ScheduleForms.Completed;

            tableLayoutPanel_Main.Dock = DockStyle.Fill;
            tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            tableLayoutPanel_Main.Padding = new Padding(8);
            tableLayoutPanel_Main.ColumnCount = 2;
            tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            label_Title.Text = Resources.UI.ScheduleForms.Subject;
            text_General_Subject.Dock = DockStyle.Fill;
            text_General_Subject.Name = "text_General_Subject";
            text_General_Subject.TextChanged += field_Changed;
            label_Location.Text = Resources.UI.ScheduleForms.Location;
            text_General_Location.Dock = DockStyle.Fill;
            text_General_Location.Name = "text_General_Location";
            text_General_Location.TextChanged += field_Changed;
            label_Start.Text = Resources.UI.ScheduleForms.Start;
            date_General_StartDate.Name = "date_General_StartDate";
            date_General_StartDate.Width = 140;
            date_General_StartDate.ValueChanged += date_General_StartDate_ValueChanged;
            label_Due.Text = Resources.UI.ScheduleForms.Due;
            date_General_DueDate.Name = "date_General_DueDate";
            date_General_DueDate.Width = 140;
            date_General_DueDate.ValueChanged += date_General_DueDate_ValueChanged;

            label_Status.Text = Resources.UI.ScheduleForms.Status;
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.ColumnCount = 4;
            tableLayoutPanel2.RowCount = 1;
            combo_General_Status.Name = "combo_General_Status";
            combo_General_Status.Width = 160;
            combo_General_Status.Items.AddRange(new object[] { Resources.UI.ScheduleForms.NotStarted, Resources.UI.ScheduleForms.InProgress, Resources.UI.ScheduleForms.Completed, Resources.UI.ScheduleForms.Cancelled });
            combo_General_Status.SelectedIndexChanged += combo_General_Status_SelectedIndexChanged;
            label_Complete.Text = Resources.UI.ScheduleForms.Complete;
            label_Complete.AutoSize = true;
            label_Complete.Anchor = AnchorStyles.Right;
            numeric_General_Percent.Name = "numeric_General_Percent";
            numeric_General_Percent.Width = 80;
            numeric_General_Percent.TextChanged += field_Changed;
            check_Private.Name = "check_Private";
            check_Private.Text = Resources.UI.ScheduleForms.Private;
            check_Private.AutoSize = true;
            check_Private.CheckedChanged += field_Changed;
            tableLayoutPanel2.Controls.Add(combo_General_Status, 0, 0);
            tableLayoutPanel2.Controls.Add(label_Complete, 1, 0);
            tableLayoutPanel2.Controls.Add(numeric_General_Percent, 2, 0);
            tableLayoutPanel2.Controls.Add(check_Private, 3, 0);

            label_Reminder.Text = Resources.UI.ScheduleForms.Reminder;
            label_Reminder.Tag = "advanced";
            tableLayout_Assign.AutoSize = true;
            tableLayout_Assign.Dock = DockStyle.Fill;
            tableLayout_Assign.ColumnCount = 2;
            tableLayout_Assign.RowCount = 1;
            tableLayout_Assign.Tag = "advanced";
            date_General_ReminderDate.Name = "date_General_ReminderDate";
            date_General_ReminderDate.Width = 140;
            date_General_ReminderDate.ValueChanged += field_Changed;
            date_General_ReminderTime.Name = "date_General_ReminderTime";
            date_General_ReminderTime.ShowTime = true;
            date_General_ReminderTime.Width = 90;
            date_General_ReminderTime.ValueChanged += field_Changed;
            tableLayout_Assign.Controls.Add(date_General_ReminderDate, 0, 0);
            tableLayout_Assign.Controls.Add(date_General_ReminderTime, 1, 0);

            label_AssignTo.Text = Resources.UI.ScheduleForms.AssignTo;
            label_AssignTo.Tag = "advanced";
            controlAttendeeTextBox.Dock = DockStyle.Fill;
            controlAttendeeTextBox.Name = "controlAttendeeTextBox";
            controlAttendeeTextBox.Tag = "advanced";
            controlAttendeeTextBox.AttendeeAdded += controlAttendeeTextBox_AttendeeAdded;
            controlAttendeeTextBox.Leave += (sender, e) => controlAttendeeTextBox.ConvertTextIntoAttendees();
            controlDisplayContactContainer.Dock = DockStyle.Fill;
            controlDisplayContactContainer.AutoSize = true;
            controlDisplayContactContainer.Name = "controlDisplayContactContainer";
            controlDisplayContactContainer.Tag = "advanced";

            label_Recurrence.Text = Resources.UI.ScheduleForms.Recurrence;
            label_Recurrence.Tag = "advanced";
            comboRecurrence.Name = "comboRecurrence";
            comboRecurrence.Width = 200;
            comboRecurrence.Tag = "advanced";

            label_Category.Text = Resources.UI.ScheduleForms.Categories;
            label_Category.Tag = "advanced";
            combo_General_Category.Name = "combo_General_Category";
            combo_General_Category.ParentItemType = MailClient.Storage.Application.ItemType.Task;
            combo_General_Category.Width = 250;
            combo_General_Category.Tag = "advanced";
            combo_General_Category.SelectedCategoriesChanged += field_Changed;

            label_Attachments.Text = Resources.UI.ScheduleForms.Attachments;
            controlAttachments.Dock = DockStyle.Fill;
            controlAttachments.AutoSize = true;
            controlAttachments.Name = "controlAttachments";
            controlAttachments.ItemsChanged += field_Changed;
            toolStripButton_BrowseFiles.Name = "toolStripButton_BrowseFiles";
            toolStripButton_BrowseFiles.Text = Resources.UI.ScheduleForms.Attachments;
            toolStripButton_BrowseFiles.AutoSize = true;
            toolStripButton_BrowseFiles.Click += toolStripButton_BrowseFiles_Click;

            label_Notes.Text = Resources.UI.ScheduleForms.Notes;
            text_General_Description.Dock = DockStyle.Fill;
            text_General_Description.Name = "text_General_Description";
            text_General_Description.MinimumSize = new Size(0, 150);

            linkLabel_AdvancedOptions.Text = Resources.UI.ScheduleForms.AdvancedOptions;
            linkLabel_AdvancedOptions.AutoSize = true;
            linkLabel_AdvancedOptions.LinkClicked += linkLabel_AdvancedOptions_LinkClicked;

            var rows = new (Control label, Control field)[]
            {
                (label_Title, text_General_Subject),
                (label_Location, text_General_Location),
                (label_Start, date_General_StartDate),
                (label_Due, date_General_DueDate),
                (label_Status, tableLayoutPanel2),
                (label_Reminder, tableLayout_Assign),
                (label_AssignTo, controlAttendeeTextBox),
                (null, controlDisplayContactContainer),
                (label_Recurrence, comboRecurrence),
                (label_Category, combo_General_Category),
                (label_Attachments, controlAttachments),
                (null, toolStripButton_BrowseFiles),
                (label_Notes, text_General_Description),
                (null, linkLabel_AdvancedOptions)
            };
            tableLayoutPanel_Main.RowCount = rows.Length;
            for (int row = 0; row < rows.Length; row++)
            {
                tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                if (rows[row].label != null)
                {
                    rows[row].label.AutoSize = true;
                    rows[row].label.Anchor = AnchorStyles.Right;
                    tableLayoutPanel_Main.Controls.Add(rows[row].label, 0, row);
                }
                tableLayoutPanel_Main.Controls.Add(rows[row].field, 1, row);
            }

            realPosition1.Form = this;

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(700, 560);
            MinimumSize = new Size(500, 380);
            Controls.Add(tableLayoutPanel_Main);
            Controls.Add(controlToolStrip_Caption);
            Name = "formTask";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.UI.ScheduleForms.Task;
            AllowDrop = true;
            tableLayoutPanel_Main.AllowDrop = true;
            tableLayoutPanel_Main.DragEnter += OnFormDragEnter;
            tableLayoutPanel_Main.DragDrop += OnFormDragDrop;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
