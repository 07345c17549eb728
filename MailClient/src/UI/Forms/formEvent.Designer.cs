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
    public partial class formEvent
    {
        /// <summary>The window's main action: save and close.</summary>
        private ControlToolStripButton stripButton_ActionButton;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            controlToolStrip_Caption = new ControlToolStrip();
            toolStripButton_Menu = new ControlToolStripButtonMenu();
            stripButton_ActionButton = new ControlToolStripButton();
            stripButtonEventFolders_Folder = new ControlToolStripButtonEventFolders();
            stripButton_StandardEvent = new ControlToolStripUnderlinedButton();
            stripButton_OnlineMeeting = new ControlToolStripUnderlinedButton();
            stripButton_JoinOnlineMeeting = new ControlToolStripButton();
            stripButton_OnlineMeetingProperties = new ControlToolStripButton();
            stripButton_Reply = new ControlToolStripButton();
            stripButton_Forward = new ControlToolStripButton();
            stripButton_Attachment = new ControlToolStripButton();
            stripButton_Signatures = new ControlToolStripButton();
            stripButton_QuickTexts = new ControlToolStripButton();
            stripSeparator_SignaturesQuickTexts = new ControlToolStripSeparator();
            menuItem_Menu_File = new ToolStripMenuItemEx();
            menuItem_Menu_File_Save = new ToolStripMenuItemEx();
            menuItem_Menu_File_SaveAs = new ToolStripMenuItemEx();
            menuItem_Menu_File_Print = new ToolStripMenuItemEx();
            menuItem_Menu_File_Close = new ToolStripMenuItemEx();
            menuItem_Menu_Event = new ToolStripMenuItemEx();
            menuItem_Menu_Event_Tag = new ToolStripSelectCategory();
            menuItem_Menu_Event_Reply = new ToolStripMenuItemEx();
            menuItem_Menu_Event_ReplyAll = new ToolStripMenuItemEx();
            menuItem_Menu_Event_Forward = new ToolStripMenuItemEx();
            menuItem_Menu_Event_ForwardAsICal = new ToolStripMenuItemEx();
            menuItem_Menu_Event_SendEmail = new ToolStripMenuItemEx();
            menuItem_Menu_Event_CopyToFolder = new ToolStripMenuItemEx();
            menuItem_Menu_Event_MoveToFolder = new ToolStripMenuItemEx();
            menuItem_Menu_Event_ShowAsIcal = new ToolStripMenuItemEx();
            menuItem_Menu_Event_Delete = new ToolStripMenuItemEx();
            menuItem_Menu_Tools = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_SpellCheckLanguage = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_UseAutomaticSpellCheck = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_CheckSpelling = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_NextMisspelled = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_MarkAllMisspelled = new ToolStripMenuItemEx();
            menuItem_Menu_Tools_Translate = new ToolStripMenuItemEx();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripSeparator5 = new ToolStripSeparator();
            toolStripSeparator6 = new ToolStripSeparator();
            separator_Menu_Tools_Translate = new ToolStripSeparator();
            menuItem_Reply_ReplyAll = new ToolStripMenuItemEx();
            menuItem_Forward_ForwardAsICal = new ToolStripMenuItemEx();
            menuItem_OnlineMeetingProperties_Recording = new ToolStripMenuItemEx();
            menuItem_OnlineMeetingProperties_LobbyMode = new ToolStripMenuItemEx();
            menuItem_OnlineMeetingProperties_SetCustomPassword = new ToolStripMenuItemEx();
            contextMenuPartStatus = new ContextMenuStripEx();
            menuItem_PartStatus_Accepted = new ToolStripMenuItemEx();
            menuItem_PartStatus_Declined = new ToolStripMenuItemEx();
            menuItem_PartStatus_Tentative = new ToolStripMenuItemEx();
            menuItem_PartStatus_NeedsAction = new ToolStripMenuItemEx();
            contextMenuLinkLabelOnlineMeeting = new ContextMenuStripEx();
            menuItem_LinkLabelOnlineMeeting_CopyLink = new ToolStripMenuItemEx();
            tableLayout_Main = new TableLayoutPanelEx();
            label_Title = new RightAlignedLabel();
            text_General_Summary = new ControlSpellCheckTextBox();
            selectableLabel_ReadOnly_Summary = new SelectableLabel();
            label_Location = new RightAlignedLabel();
            text_General_Location = new ControlLocationTextBox();
            selectableLabel_ReadOnly_Location = new SelectableLabel();
            linkLabel_ReadOnly_Location = new LinkLabelEx();
            label_Start = new RightAlignedLabel();
            tableLayout_Start = new TableLayoutPanelEx();
            date_General_StartDate = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            date_General_StartTime = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            check_General_AllDay = new ControlToggle();
            comboBoxTimeZone_StartTimezone = new ComboBoxTimeZone();
            linkLabel_AddTimeZone = new LinkLabelEx();
            selectableLabel_ReadOnly_Start = new SelectableLabel();
            label_End = new RightAlignedLabel();
            tableLayout_End = new TableLayoutPanelEx();
            date_General_EndDate = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            date_General_EndTime = new MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker();
            comboBoxTimeZone_EndTimezone = new ComboBoxTimeZone();
            selectableLabel_ReadOnly_End = new SelectableLabel();
            label_Participants = new RightAlignedLabel();
            tableLayout_Participants = new TableLayoutPanelEx();
            controlAttendeeTextBox = new ControlAttendeeTextBox();
            stripButton_Schedule = new ControlButton();
            controlDisplayContactContainer = new ControlDisplayContactContainer();
            label_ReadOnly_PartStat = new RightAlignedLabel();
            combo_ReadOnly_ParticipationStatus = new ComboBoxParticipationStatus();
            label_OnlineMeeting = new RightAlignedLabel();
            tableLayoutOnlineMeeting = new TableLayoutPanel();
            comboBox_OnlineMeetingProviders = new ComboBoxWithDataGrid();
            LinkLabelOnlineMeeting = new SingleLineLinkLabel();
            label_Reminder = new RightAlignedLabel();
            combo_General_Reminder = new ComboBoxReminderAdvance();
            label_Recurrence = new RightAlignedLabel();
            comboRecurrence = new ComboRecurrence();
            label_ShowAs = new RightAlignedLabel();
            tableLayoutPanelEx1 = new TableLayoutPanelEx();
            combo_General_ShowAs = new ComboBoxWithDataGrid();
            check_General_Private = new ControlCheckBox();
            label_Google_Visibility = new RightAlignedLabel();
            combo_Google_Visibility = new ComboBoxWithDataGrid();
            label_Category = new RightAlignedLabel();
            combo_General_Category = new ComboBoxCategory();
            label_Attachments = new RightAlignedLabel();
            controlAttachments = new ControlAttachmentsNonMail();
            toolStripButton_BrowseFiles = new ControlButton();
            label_Description = new RightAlignedLabel();
            text_General_Description = new controlMessageEditor();
            linkLabel_AdvancedOptions = new LinkLabelEx();
            toolStripItemsLoader_HtmlEditor = new ToolStripItemsLoader(components);
            realPosition1 = new RealPosition(components);

            SuspendLayout();

            // Caption tool strip: the menu, save and close, the folder, the meeting kind, replies.
            controlToolStrip_Caption.Dock = DockStyle.Top;
            controlToolStrip_Caption.Name = "controlToolStrip_Caption";
            controlToolStrip_Caption.Height = 32;
            toolStripButton_Menu.Name = "toolStripButton_Menu";
            toolStripButton_Menu.Text = Resources.UI.ScheduleForms.Menu;
            toolStripButton_Menu.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Menu_File, menuItem_Menu_Event, menuItem_Menu_Tools });
            stripButton_ActionButton.Name = "stripButton_ActionButton";
            stripButton_ActionButton.Text = Resources.UI.ScheduleForms.SaveAndClose;
            stripButton_ActionButton.Style = ButtonDisplayStyle.ImageAndText;
            stripButton_ActionButton.Click += stripButton_ActionButton_Click;
            stripButtonEventFolders_Folder.Name = "stripButtonEventFolders_Folder";
            stripButtonEventFolders_Folder.Style = ButtonDisplayStyle.Text;
            stripButtonEventFolders_Folder.SelectedFolderChanged += stripButtonEventFolders_Folder_SelectedFolderChanged;
            stripButton_StandardEvent.Name = "stripButton_StandardEvent";
            stripButton_StandardEvent.Text = Resources.UI.ScheduleForms.FormMeetingTypeOptionTitle1;
            stripButton_StandardEvent.Click += stripButton_StandardEvent_Click;
            stripButton_OnlineMeeting.Name = "stripButton_OnlineMeeting";
            stripButton_OnlineMeeting.Text = Resources.UI.ScheduleForms.FormMeetingTypeOptionTitle2;
            stripButton_OnlineMeeting.Click += stripButton_OnlineMeeting_Click;
            stripButton_JoinOnlineMeeting.Name = "stripButton_JoinOnlineMeeting";
            stripButton_JoinOnlineMeeting.Text = Resources.UI.ScheduleForms.JoinOnlineMeeting;
            stripButton_JoinOnlineMeeting.Click += stripButton_JoinOnlineMeeting_Click;
            stripButton_OnlineMeetingProperties.Name = "stripButton_OnlineMeetingProperties";
            stripButton_OnlineMeetingProperties.Text = Resources.UI.ScheduleForms.OnlineMeetingProperties;
            stripButton_OnlineMeetingProperties.DropDownItems.AddRange(new ToolStripItem[] { menuItem_OnlineMeetingProperties_Recording, menuItem_OnlineMeetingProperties_LobbyMode, menuItem_OnlineMeetingProperties_SetCustomPassword });
            stripButton_Reply.Name = "stripButton_Reply";
            stripButton_Reply.Text = Resources.UI.ScheduleForms.Reply;
            stripButton_Reply.Style = ButtonDisplayStyle.Text;
            stripButton_Reply.DropDownItems.Add(menuItem_Reply_ReplyAll);
            stripButton_Reply.Click += (sender, e) => replyToEvent(false);
            stripButton_Forward.Name = "stripButton_Forward";
            stripButton_Forward.Text = Resources.UI.ScheduleForms.Forward;
            stripButton_Forward.Style = ButtonDisplayStyle.Text;
            stripButton_Forward.DropDownItems.Add(menuItem_Forward_ForwardAsICal);
            stripButton_Forward.Click += (sender, e) => forwardEvent(false);
            controlToolStrip_Caption.Items.AddRange(new MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem[] { toolStripButton_Menu, stripButton_ActionButton, menuItem_Menu_Event_Tag, stripButtonEventFolders_Folder, stripButton_StandardEvent, stripButton_OnlineMeeting, stripButton_JoinOnlineMeeting, stripButton_OnlineMeetingProperties, stripButton_Reply, stripButton_Forward });

            // Buttons the constructor puts on the description editor's tool strip.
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

            // The menu.
            menuItem_Menu_File.Text = Resources.UI.ScheduleForms.File;
            menuItem_Menu_File.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Menu_File_Save, menuItem_Menu_File_SaveAs, toolStripSeparator1, menuItem_Menu_File_Print, toolStripSeparator2, menuItem_Menu_File_Close });
            menuItem_Menu_File_Save.Text = Resources.UI.ScheduleForms.Save;
            menuItem_Menu_File_Save.ShortcutKeys = Keys.Control | Keys.S;
            menuItem_Menu_File_Save.Click += menuItem_Menu_File_Save_Click;
            menuItem_Menu_File_SaveAs.Text = Resources.UI.ScheduleForms.SaveAs;
            menuItem_Menu_File_SaveAs.Click += menuItem_Menu_File_SaveAs_Click;
            menuItem_Menu_File_Print.Text = Resources.UI.ScheduleForms.Print;
            menuItem_Menu_File_Print.Visible = false;
            menuItem_Menu_File_Close.Text = Resources.UI.ScheduleForms.Close;
            menuItem_Menu_File_Close.Click += menuItem_Menu_File_Close_Click;
            menuItem_Menu_Event.Text = Resources.UI.ScheduleForms.Event;
            menuItem_Menu_Event.DropDownItems.AddRange(new ToolStripItem[] { toolStripSeparator3, menuItem_Menu_Event_Reply, menuItem_Menu_Event_ReplyAll, menuItem_Menu_Event_Forward, menuItem_Menu_Event_ForwardAsICal, menuItem_Menu_Event_SendEmail, toolStripSeparator4, menuItem_Menu_Event_CopyToFolder, menuItem_Menu_Event_MoveToFolder, toolStripSeparator5, menuItem_Menu_Event_ShowAsIcal, toolStripSeparator6, menuItem_Menu_Event_Delete });
            menuItem_Menu_Event_Tag.Name = "menuItem_Menu_Event_Tag";
            menuItem_Menu_Event_Tag.CategoriesChanged += menuItem_Menu_Event_Tag_CategoriesChanged;
            menuItem_Menu_Event_Tag.Text = Resources.UI.ScheduleForms.Categories;
            menuItem_Menu_Event_Reply.Text = Resources.UI.ScheduleForms.Reply;
            menuItem_Menu_Event_Reply.Click += (sender, e) => replyToEvent(false);
            menuItem_Menu_Event_Reply.Visible = false;
            menuItem_Menu_Event_ReplyAll.Text = Resources.UI.ScheduleForms.ReplyAll;
            menuItem_Menu_Event_ReplyAll.Click += (sender, e) => replyToEvent(true);
            menuItem_Menu_Event_ReplyAll.Visible = false;
            menuItem_Menu_Event_Forward.Text = Resources.UI.ScheduleForms.Forward;
            menuItem_Menu_Event_Forward.Click += (sender, e) => forwardEvent(false);
            menuItem_Menu_Event_Forward.Visible = false;
            menuItem_Menu_Event_ForwardAsICal.Text = Resources.UI.ScheduleForms.ForwardAsICal;
            menuItem_Menu_Event_ForwardAsICal.Click += (sender, e) => forwardEvent(true);
            menuItem_Menu_Event_ForwardAsICal.Visible = false;
            menuItem_Menu_Event_SendEmail.Text = Resources.UI.ScheduleForms.SendEmail;
            menuItem_Menu_Event_SendEmail.Visible = false;
            toolStripSeparator3.Visible = false;
            menuItem_Menu_Event_CopyToFolder.Text = Resources.UI.ScheduleForms.CopyToFolder;
            menuItem_Menu_Event_MoveToFolder.Text = Resources.UI.ScheduleForms.MoveToFolder;
            menuItem_Menu_Event_ShowAsIcal.Text = Resources.UI.ScheduleForms.ShowAsICal;
            menuItem_Menu_Event_ShowAsIcal.Click += menuItem_Menu_Event_ShowAsIcal_Click;
            menuItem_Menu_Event_Delete.Text = Resources.UI.ScheduleForms.Delete;
            menuItem_Menu_Event_Delete.Click += menuItem_Menu_Event_Delete_Click;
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
            menuItem_Reply_ReplyAll.Text = Resources.UI.ScheduleForms.ReplyAll;
            menuItem_Reply_ReplyAll.Click += (sender, e) => replyToEvent(true);
            menuItem_Forward_ForwardAsICal.Text = Resources.UI.ScheduleForms.ForwardAsICal;
            menuItem_Forward_ForwardAsICal.Click += (sender, e) => forwardEvent(true);
            menuItem_OnlineMeetingProperties_Recording.Text = Resources.UI.ScheduleForms.OnlineMeetingRecording;
            menuItem_OnlineMeetingProperties_LobbyMode.Text = Resources.UI.ScheduleForms.OnlineMeetingLobbyMode;
            menuItem_OnlineMeetingProperties_SetCustomPassword.Text = Resources.UI.ScheduleForms.OnlineMeetingSetCustomPassword;

            // The answers to an invitation.
            contextMenuPartStatus.Items.AddRange(new ToolStripItem[] { menuItem_PartStatus_Accepted, menuItem_PartStatus_Tentative, menuItem_PartStatus_Declined, menuItem_PartStatus_NeedsAction });
            menuItem_PartStatus_Accepted.Text = Resources.UI.ScheduleForms.Accepted;
            menuItem_PartStatus_Accepted.Click += (sender, e) => combo_ReadOnly_ParticipationStatus.Status = MailClient.Schedule.Attendee.StandardAttendeePartStatus.Accepted;
            menuItem_PartStatus_Tentative.Text = Resources.UI.ScheduleForms.Tentative;
            menuItem_PartStatus_Tentative.Click += (sender, e) => combo_ReadOnly_ParticipationStatus.Status = MailClient.Schedule.Attendee.StandardAttendeePartStatus.Tentative;
            menuItem_PartStatus_Declined.Text = Resources.UI.ScheduleForms.Declined;
            menuItem_PartStatus_Declined.Click += (sender, e) => combo_ReadOnly_ParticipationStatus.Status = MailClient.Schedule.Attendee.StandardAttendeePartStatus.Declined;
            menuItem_PartStatus_NeedsAction.Text = Resources.UI.ScheduleForms.NeedsAction;
            menuItem_PartStatus_NeedsAction.Click += (sender, e) => combo_ReadOnly_ParticipationStatus.Status = MailClient.Schedule.Attendee.StandardAttendeePartStatus.NeedsAction;
            contextMenuLinkLabelOnlineMeeting.Items.Add(menuItem_LinkLabelOnlineMeeting_CopyLink);
            menuItem_LinkLabelOnlineMeeting_CopyLink.Text = Resources.UI.ScheduleForms.CopyLink;
            menuItem_LinkLabelOnlineMeeting_CopyLink.Click += (sender, e) => Clipboard.SetText(LinkLabelOnlineMeeting.Text);

            // The fields: a label and its control on each row.
            tableLayout_Main.Dock = DockStyle.Fill;
            tableLayout_Main.Name = "tableLayout_Main";
            tableLayout_Main.Padding = new Padding(8);
            tableLayout_Main.ColumnCount = 2;
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayout_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            label_Title.Text = Resources.UI.ScheduleForms.Title;
            text_General_Summary.Dock = DockStyle.Fill;
            text_General_Summary.Name = "text_General_Summary";
            text_General_Summary.TextChanged += text_General_Summary_TextChanged;
            selectableLabel_ReadOnly_Summary.Dock = DockStyle.Fill;
            selectableLabel_ReadOnly_Summary.Visible = false;

            label_Location.Text = Resources.UI.ScheduleForms.Location;
            text_General_Location.Dock = DockStyle.Fill;
            text_General_Location.Name = "text_General_Location";
            text_General_Location.TextChanged += field_Changed;
            selectableLabel_ReadOnly_Location.Dock = DockStyle.Fill;
            selectableLabel_ReadOnly_Location.Visible = false;
            linkLabel_ReadOnly_Location.AutoSize = true;
            linkLabel_ReadOnly_Location.Visible = false;

            label_Start.Text = Resources.UI.ScheduleForms.Start;
            tableLayout_Start.AutoSize = true;
            tableLayout_Start.Dock = DockStyle.Fill;
            tableLayout_Start.ColumnCount = 6;
            tableLayout_Start.RowCount = 1;
            date_General_StartDate.Name = "date_General_StartDate";
            date_General_StartDate.Width = 120;
            date_General_StartDate.ValueChanged += date_General_Start_ValueChanged;
            date_General_StartTime.Name = "date_General_StartTime";
            date_General_StartTime.ShowTime = true;
            date_General_StartTime.Width = 90;
            date_General_StartTime.ValueChanged += date_General_Start_ValueChanged;
            check_General_AllDay.Name = "check_General_AllDay";
            check_General_AllDay.Text = Resources.UI.ScheduleForms.AllDay;
            check_General_AllDay.AutoSize = true;
            check_General_AllDay.CheckedChanged += check_General_AllDay_CheckedChanged;
            comboBoxTimeZone_StartTimezone.Name = "comboBoxTimeZone_StartTimezone";
            comboBoxTimeZone_StartTimezone.Width = 220;
            comboBoxTimeZone_StartTimezone.Visible = false;
            comboBoxTimeZone_StartTimezone.SelectedIndexChanged += field_Changed;
            linkLabel_AddTimeZone.Text = Resources.UI.ScheduleForms.AddTimeZone;
            linkLabel_AddTimeZone.AutoSize = true;
            linkLabel_AddTimeZone.LinkClicked += linkLabel_AddTimeZone_LinkClicked;
            selectableLabel_ReadOnly_Start.Visible = false;
            selectableLabel_ReadOnly_Start.Width = 300;
            tableLayout_Start.Controls.Add(date_General_StartDate, 0, 0);
            tableLayout_Start.Controls.Add(date_General_StartTime, 1, 0);
            tableLayout_Start.Controls.Add(check_General_AllDay, 2, 0);
            tableLayout_Start.Controls.Add(comboBoxTimeZone_StartTimezone, 3, 0);
            tableLayout_Start.Controls.Add(linkLabel_AddTimeZone, 4, 0);
            tableLayout_Start.Controls.Add(selectableLabel_ReadOnly_Start, 5, 0);

            label_End.Text = Resources.UI.ScheduleForms.End;
            tableLayout_End.AutoSize = true;
            tableLayout_End.Dock = DockStyle.Fill;
            tableLayout_End.ColumnCount = 4;
            tableLayout_End.RowCount = 1;
            date_General_EndDate.Name = "date_General_EndDate";
            date_General_EndDate.Width = 120;
            date_General_EndDate.ValueChanged += date_General_End_ValueChanged;
            date_General_EndTime.Name = "date_General_EndTime";
            date_General_EndTime.ShowTime = true;
            date_General_EndTime.Width = 90;
            date_General_EndTime.ValueChanged += date_General_End_ValueChanged;
            comboBoxTimeZone_EndTimezone.Name = "comboBoxTimeZone_EndTimezone";
            comboBoxTimeZone_EndTimezone.Width = 220;
            comboBoxTimeZone_EndTimezone.Visible = false;
            comboBoxTimeZone_EndTimezone.SelectedIndexChanged += field_Changed;
            selectableLabel_ReadOnly_End.Visible = false;
            selectableLabel_ReadOnly_End.Width = 300;
            tableLayout_End.Controls.Add(date_General_EndDate, 0, 0);
            tableLayout_End.Controls.Add(date_General_EndTime, 1, 0);
            tableLayout_End.Controls.Add(comboBoxTimeZone_EndTimezone, 2, 0);
            tableLayout_End.Controls.Add(selectableLabel_ReadOnly_End, 3, 0);

            label_Participants.Text = Resources.UI.ScheduleForms.Participants;
            tableLayout_Participants.AutoSize = true;
            tableLayout_Participants.Dock = DockStyle.Fill;
            tableLayout_Participants.ColumnCount = 2;
            tableLayout_Participants.RowCount = 2;
            tableLayout_Participants.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout_Participants.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            controlAttendeeTextBox.Dock = DockStyle.Fill;
            controlAttendeeTextBox.Name = "controlAttendeeTextBox";
            controlAttendeeTextBox.AttendeeAdded += controlAttendeeTextBox_AttendeeAdded;
            controlAttendeeTextBox.Leave += (sender, e) => controlAttendeeTextBox.ConvertTextIntoAttendees();
            stripButton_Schedule.Name = "stripButton_Schedule";
            stripButton_Schedule.Text = Resources.UI.ScheduleForms.Add;
            stripButton_Schedule.AutoSize = true;
            stripButton_Schedule.Click += (sender, e) => controlAttendeeTextBox.ConvertTextIntoAttendees();
            controlDisplayContactContainer.Dock = DockStyle.Fill;
            controlDisplayContactContainer.AutoSize = true;
            controlDisplayContactContainer.Name = "controlDisplayContactContainer";
            tableLayout_Participants.Controls.Add(controlAttendeeTextBox, 0, 0);
            tableLayout_Participants.Controls.Add(stripButton_Schedule, 1, 0);
            tableLayout_Participants.Controls.Add(controlDisplayContactContainer, 0, 1);
            tableLayout_Participants.SetColumnSpan(controlDisplayContactContainer, 2);

            label_ReadOnly_PartStat.Text = Resources.UI.ScheduleForms.ParticipationStatus;
            combo_ReadOnly_ParticipationStatus.Name = "combo_ReadOnly_ParticipationStatus";
            combo_ReadOnly_ParticipationStatus.Width = 200;
            combo_ReadOnly_ParticipationStatus.SelectedIndexChanged += field_Changed;

            label_OnlineMeeting.Text = Resources.UI.ScheduleForms.OnlineMeeting;
            tableLayoutOnlineMeeting.AutoSize = true;
            tableLayoutOnlineMeeting.Dock = DockStyle.Fill;
            tableLayoutOnlineMeeting.ColumnCount = 2;
            tableLayoutOnlineMeeting.RowCount = 1;
            comboBox_OnlineMeetingProviders.Name = "comboBox_OnlineMeetingProviders";
            comboBox_OnlineMeetingProviders.Width = 250;
            LinkLabelOnlineMeeting.AutoSize = true;
            LinkLabelOnlineMeeting.ContextMenuStrip = contextMenuLinkLabelOnlineMeeting;
            LinkLabelOnlineMeeting.LinkClicked += (sender, e) => UIUtils.OpenUrl(LinkLabelOnlineMeeting.Text);
            tableLayoutOnlineMeeting.Controls.Add(comboBox_OnlineMeetingProviders, 0, 0);
            tableLayoutOnlineMeeting.Controls.Add(LinkLabelOnlineMeeting, 1, 0);

            label_Reminder.Text = Resources.UI.ScheduleForms.Reminder;
            label_Reminder.Tag = "advanced";
            combo_General_Reminder.Name = "combo_General_Reminder";
            combo_General_Reminder.Width = 200;
            combo_General_Reminder.Tag = "advanced";
            combo_General_Reminder.SelectedIndexChanged += field_Changed;

            label_Recurrence.Text = Resources.UI.ScheduleForms.Recurrence;
            label_Recurrence.Tag = "advanced";
            comboRecurrence.Name = "comboRecurrence";
            comboRecurrence.Width = 200;
            comboRecurrence.Tag = "advanced";

            label_ShowAs.Text = Resources.UI.ScheduleForms.ShowAs;
            label_ShowAs.Tag = "advanced";
            tableLayoutPanelEx1.AutoSize = true;
            tableLayoutPanelEx1.Dock = DockStyle.Fill;
            tableLayoutPanelEx1.ColumnCount = 2;
            tableLayoutPanelEx1.RowCount = 1;
            tableLayoutPanelEx1.Tag = "advanced";
            combo_General_ShowAs.Name = "combo_General_ShowAs";
            combo_General_ShowAs.Width = 200;
            combo_General_ShowAs.Items.AddRange(new object[] { Resources.UI.ScheduleForms.Free, Resources.UI.ScheduleForms.Tentative, Resources.UI.ScheduleForms.Busy, Resources.UI.ScheduleForms.OutOfOffice });
            combo_General_ShowAs.SelectedIndexChanged += field_Changed;
            check_General_Private.Name = "check_General_Private";
            check_General_Private.Text = Resources.UI.ScheduleForms.Private;
            check_General_Private.AutoSize = true;
            check_General_Private.CheckedChanged += field_Changed;
            tableLayoutPanelEx1.Controls.Add(combo_General_ShowAs, 0, 0);
            tableLayoutPanelEx1.Controls.Add(check_General_Private, 1, 0);

            label_Google_Visibility.Text = Resources.UI.ScheduleForms.Visibility;
            label_Google_Visibility.Visible = false;
            combo_Google_Visibility.Name = "combo_Google_Visibility";
            combo_Google_Visibility.Width = 200;
            combo_Google_Visibility.Visible = false;
            combo_Google_Visibility.SelectedIndexChanged += field_Changed;

            label_Category.Text = Resources.UI.ScheduleForms.Categories;
            label_Category.Tag = "advanced";
            combo_General_Category.Name = "combo_General_Category";
            combo_General_Category.Width = 250;
            combo_General_Category.Tag = "advanced";
            combo_General_Category.SelectedCategoriesChanged += field_Changed;

            label_Attachments.Text = Resources.UI.ScheduleForms.Attachments;
            controlAttachments.Dock = DockStyle.Fill;
            controlAttachments.AutoSize = true;
            controlAttachments.Name = "controlAttachments";
            controlAttachments.ItemsChanged += controlAttachments_ItemsChanged;
            toolStripButton_BrowseFiles.Name = "toolStripButton_BrowseFiles";
            toolStripButton_BrowseFiles.Text = Resources.UI.ScheduleForms.Attachments;
            toolStripButton_BrowseFiles.AutoSize = true;
            toolStripButton_BrowseFiles.Click += toolStripButton_BrowseFiles_Click;
            controlAttachments.Controls.Add(toolStripButton_BrowseFiles);

            label_Description.Text = Resources.UI.ScheduleForms.Description;
            text_General_Description.Dock = DockStyle.Fill;
            text_General_Description.Name = "text_General_Description";
            text_General_Description.MinimumSize = new Size(0, 150);
            text_General_Description.ToolBarEditContextMenuOpening += Text_General_Description_ToolBarEditContextMenuOpening;

            linkLabel_AdvancedOptions.Text = Resources.UI.ScheduleForms.AdvancedOptions;
            linkLabel_AdvancedOptions.AutoSize = true;
            linkLabel_AdvancedOptions.LinkClicked += linkLabel_AdvancedOptions_LinkClicked;

            var rows = new (Control label, Control field)[]
            {
                (label_Title, text_General_Summary),
                (null, selectableLabel_ReadOnly_Summary),
                (label_Location, text_General_Location),
                (null, selectableLabel_ReadOnly_Location),
                (null, linkLabel_ReadOnly_Location),
                (label_Start, tableLayout_Start),
                (label_End, tableLayout_End),
                (label_Participants, tableLayout_Participants),
                (label_ReadOnly_PartStat, combo_ReadOnly_ParticipationStatus),
                (label_OnlineMeeting, tableLayoutOnlineMeeting),
                (label_Reminder, combo_General_Reminder),
                (label_Recurrence, comboRecurrence),
                (label_ShowAs, tableLayoutPanelEx1),
                (label_Google_Visibility, combo_Google_Visibility),
                (label_Category, combo_General_Category),
                (label_Attachments, controlAttachments),
                (label_Description, text_General_Description),
                (null, linkLabel_AdvancedOptions)
            };
            tableLayout_Main.RowCount = rows.Length;
            for (int row = 0; row < rows.Length; row++)
            {
                tableLayout_Main.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                if (rows[row].label != null)
                {
                    rows[row].label.AutoSize = true;
                    rows[row].label.Anchor = AnchorStyles.Right;
                    tableLayout_Main.Controls.Add(rows[row].label, 0, row);
                }
                tableLayout_Main.Controls.Add(rows[row].field, 1, row);
            }

            realPosition1.Form = this;

            // The window.
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(760, 620);
            MinimumSize = new Size(520, 400);
            Controls.Add(tableLayout_Main);
            Controls.Add(controlToolStrip_Caption);
            Name = "formEvent";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Resources.UI.ScheduleForms.Event;
            AllowDrop = true;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
