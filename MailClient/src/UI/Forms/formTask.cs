/*
 * Edits one task item in a form that can be opened for a new blank task, a new task with a preset
 * due date, an existing task, or a task built from a mail message. The mail path reads the
 * message's best displayable body, rewrites or flattens its HTML to suit the target account,
 * copies its attachments, builds a TaskComposer and loads it into a fresh form. Forms opened for
 * existing tasks are registered in openedTaskForms, so a second request for the same task restores
 * the open window; FormClosed removes the entry again. The parameterless constructor wires images,
 * toolbars and settings events, and the folder constructor chains to it and fills default dates
 * and reminder. Dispose unhooks the events the form subscribed to.
 */
namespace MailClient.UI.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Forms;
	using MailClient.Accounts;
	using MailClient.Accounts.AutoDiscover;
	using MailClient.Attachments;
	using MailClient.Common.UI;
	using MailClient.Common.UI.Controls;
	using MailClient.Common.UI.Controls.ControlButtons;
	using MailClient.Common.UI.Controls.ControlToolStrip;
	using MailClient.Common.UI.Controls.DateTimePicker;
	using MailClient.Common.UI.Extensions;
	using MailClient.HtmlConversion;
	using MailClient.HtmlOperations;
	using MailClient.Interop;
	using MailClient.Interop.Data;
	using MailClient.Mail;
	using MailClient.Resources.UI;
	using MailClient.RestoreState;
	using MailClient.Schedule;
	using MailClient.Schedule.Attendee;
	using MailClient.Schedule.Recurrence;
	using MailClient.Schedule.Task;
	using MailClient.Storage.Application;
	using MailClient.Storage.Application.Mail;
	using MailClient.Storage.Application.Task;
	using MailClient.Storage.Attendee;
	using MailClient.Storage.CloudVenue;
	using MailClient.Storage.Holiday;
	using MailClient.Storage.Item;
	using MailClient.Storage.Scheduling;
	using MailClient.Storage.SmartFolders;
	using MailClient.Storage.Task;
	using MailClient.UI.Controls;
	using MailClient.UI.Controls.TextBox;
	using MailClient.UI.Controls.ToolStripButtons;
	using MailClient.UI.Controls.ToolStripMenuItems;
	using MailClient.UI.Mail;
	using MailClient.UI.Schedule;
	using MailClient.Utils;
	using MailClient.VObject;
	using CommonOperations = MailClient.UI.Schedule.CommonOperations;
	using UISettingsManager = MailClient.Settings.UISettingsManager;

	[AppContextForm]
	public partial class formTask : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// Attendees currently shown for the task, starting empty for new tasks.
		/// </summary>
		protected List<Attendee> attendees = new List<Attendee>();

		/// <summary>
		/// One of four dirty flags that the Changed property combines; it is the only one Changed
		/// can set to true.
		/// </summary>
		protected bool anythingChanged;

		protected bool schedulingChanged;
		protected bool startEndChanged;
		protected TaskItem task;
		protected bool editRecurrence;
		protected Folder folder;
		protected DateTime oldStart;
		protected DateTime oldEnd;
		private TimeSpan lastSuccessfulTimeDuration;
		private string descriptionToLoad;
		private bool changingStartTime;
		private bool changingDueTime;
		private bool shouldFocusWebBrowserWhenCreated;

		private readonly string defaultTitle;
		private int origMinWidth = -1;
		private bool itemDeleted;
		private bool itemModified;
		private Attendee organizer;
		private Folder callbacksFolder;

		private TimeZoneInfo StartTimezone = TimeZoneInfo.Local;
		private TimeZoneInfo DueTimezone = TimeZoneInfo.Local;
		private TimeZoneInfo oldStartTimeZone;
		private FormMode formMode;

		private FocusedUIItem focusedItem;

		private IContainer components;
		private controlMessageEditor text_General_Description;
		private RightAlignedLabel label_Title;
		private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_DueDate;
		private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartDate;
		private RightAlignedLabel label_Complete;
		private ComboBoxPercentage numeric_General_Percent;
		private RightAlignedLabel label_Location;
		private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_ReminderTime;
		private MailClient.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_ReminderDate;
		private RightAlignedLabel label_Category;
		private RightAlignedLabel label_Status;
		private RightAlignedLabel label_Notes;
		private RightAlignedLabel label_Start;
		private RightAlignedLabel label_Reminder;
		private RightAlignedLabel label_Due;
		private ComboBoxCategory combo_General_Category;
		private RealPosition realPosition1;
		private ControlCheckBox check_Private;
		private ControlSpellCheckTextBox text_General_Subject;
		private ControlLocationTextBox text_General_Location;
		private RightAlignedLabel label_Attachments;
		private ControlAttachmentsNonMail controlAttachments;
		private ControlButton toolStripButton_BrowseFiles;
		private RightAlignedLabel label_Recurrence;
		private TableLayoutPanelEx tableLayoutPanel_Main;
		private TableLayoutPanelEx tableLayoutPanel2;
		private RightAlignedLabel label_AssignTo;
		private ControlAttendeeTextBox controlAttendeeTextBox;
		private TableLayoutPanelEx tableLayout_Assign;
		private ComboRecurrence comboRecurrence;
		private ComboBoxWithDataGrid combo_General_Status;
		private ContextMenuStripEx contextMenuPartStatus;
		private ToolStripMenuItemEx menuItem_PartStatus_Accepted;
		private ToolStripMenuItemEx menuItem_PartStatus_Declined;
		private ToolStripMenuItemEx menuItem_PartStatus_Tentative;
		private ToolStripMenuItemEx menuItem_PartStatus_Completed;
		private ToolStripMenuItemEx menuItem_PartStatus_InProgress;
		private ControlDisplayContactContainer controlDisplayContactContainer;
		private LinkLabelEx linkLabel_AdvancedOptions;
		private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
		private ControlToolStripButton stripButton_Attachment;
		private ControlToolStripButtonTaskFolders stripButtonTaskFolders_Folder;
		private ToolStripMenuItemEx menuItem_Menu_File;
		private ToolStripMenuItemEx menuItem_Menu_File_Save;
		private ToolStripMenuItemEx menuItem_Menu_File_SaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItemEx menuItem_Menu_File_Print;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItemEx menuItem_Menu_File_Close;
		private ToolStripMenuItemEx menuItem_Menu_Task;
		private ToolStripSelectCategory menuItem_Menu_Task_Tag;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItemEx menuItem_Menu_Task_Reply;
		private ToolStripMenuItemEx menuItem_Menu_Task_ReplyAll;
		private ToolStripMenuItemEx menuItem_Menu_Task_Forward;
		private ToolStripMenuItemEx menuItem_Menu_Task_SendEmail;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItemEx menuItem_Menu_Task_CopyToFolder;
		private ToolStripMenuItemEx menuItem_Menu_Task_MoveToFolder;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItemEx menuItem_Menu_Task_ShowAsIcal;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItemEx menuItem_Menu_Task_Delete;
		private ToolStripMenuItemEx menuItem_Menu_Tools;
		private ToolStripMenuItemEx menuItem_Menu_Tools_SpellCheckLanguage;
		private ToolStripMenuItemEx menuItem_Menu_Tools_UseAutomaticSpellCheck;
		private ToolStripMenuItemEx menuItem_Menu_Tools_CheckSpelling;
		private ToolStripMenuItemEx menuItem_Menu_Tools_NextMisspelled;
		private ToolStripMenuItemEx menuItem_Menu_Tools_MarkAllMisspelled;
		private System.Windows.Forms.ToolStripSeparator separator_Menu_Tools_Translate;
		private ToolStripMenuItemEx menuItem_Menu_Tools_Translate;
		private MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;
		private ControlToolStripButtonMenu toolStripButton_Menu;
		private ToolStripMenuItemEx menuItem_Menu_Task_ForwardAsICal;
		private ControlToolStripButton stripButton_Signatures;
		private ControlToolStripButton stripButton_QuickTexts;
		private ControlToolStripSeparator stripSeparator_SignaturesQuickTexts;

		/// <summary>
		/// Reading ORs the four sources, so a recurrence or scheduling edit alone marks the form
		/// dirty. Setting true only raises anythingChanged, while setting false clears all four,
		/// including the recurrence combo's own flag.
		/// </summary>
		private bool Changed
		{
			get { return this.anythingChanged || this.comboRecurrence.Changed || this.schedulingChanged || this.startEndChanged; }
			set
			{
				if (value)
				{
					this.anythingChanged = true;
				}
				else
				{
					this.anythingChanged = false;
					this.comboRecurrence.Changed = false;
					this.schedulingChanged = false;
					this.startEndChanged = false;
				}
			}
		}

		/// <summary>
		/// Follows the folder chosen in the folder button, so the answer can change when the user
		/// picks a folder of another account.
		/// </summary>
		private bool SupportsHtml => AccountSupportsHtml(this.stripButtonTaskFolders_Folder.SelectedFolder?.Account);

		private UnsupportedFields UnsupportedFields =>
			UnsupportedFieldsForAccount(this.stripButtonTaskFolders_Folder.SelectedFolder?.Account);

		/// <summary>
		/// Accounts that are not ISchedulingAccount, or a null account, give the enum's default
		/// value instead of any flags.
		/// </summary>
		private static UnsupportedFields UnsupportedFieldsForAccount(IAccount account)
		{
			return (account as ISchedulingAccount)?.UnsupportedTaskFields ?? default;
		}

		/// <summary>
		/// Raised after a save; ShowTaskForm for an existing task subscribes a caller's saveAction
		/// to it.
		/// </summary>
		private event EventHandler ItemSaved;

		private static bool AccountSupportsHtml(IAccount account)
		{
			return account.AccountSupportsHtml(
				MailClient.Program.AccountManager,
				ItemType.Task);
		}

		/// <summary>
		/// Converts a mail into a new unsaved task in the given folder and shows it; a
		/// NotDownloadedException, direct or wrapped, is reported with a message box instead of a
		/// form.
		/// </summary>
		public static void ShowTaskForm(Folder folder, IMail mail)
		{
			try
			{
				List<Attendee> recipientContacts = new List<Attendee>();
				MailView mailView = new MailView(mail);
				IDisplayInformation displayInformation = BaseCommonOperations.GetBestDisplayInformation(mailView);
				string htmlDescription = string.Empty;
				ContentType contentType = new ContentType(displayInformation.ContentType);
				// Only HTML and plain-text bodies are read; any other content type leaves the
				// description empty.
				if (contentType.MediaType == "text/html" || contentType.MediaType == "text/plain")
				{
					// The stream is decoded with the charset declared in the content type, so
					// non-UTF-8 bodies keep their characters.
					string innerHtml = new StreamReader(displayInformation.ContentStream,
							CharsetEncoding.GetEncoding(contentType.CharSet))
						.ReadToEnd();
					if (contentType.MediaType == "text/html")
					{
						if (AccountSupportsHtml(folder.Account))
						{
							// Inline resources are discarded unless the account supports inline
							// links, in which case they are embedded into the HTML as base64.
							var htmlScheduleRewriteHandlerMode =
								HtmlScheduleRewriteHandler.HtmlScheduleRewriteHandlerMode.Discard;

							if (!UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.InlineLinks))
								htmlScheduleRewriteHandlerMode = HtmlScheduleRewriteHandler.HtmlScheduleRewriteHandlerMode
									.ConvertToBase64;

							// convert inline resources in html body to base64 encoded inline resources
							using (HtmlRewriter htmlRewriter = new HtmlRewriter(innerHtml))
							{
								htmlRewriter.Rewrite(new HtmlScheduleRewriteHandler(mailView.LinkedResources,
									htmlScheduleRewriteHandlerMode));
								htmlDescription = htmlRewriter.GetRewrittenHtml();
							}
						}
						else
						{
							// Accounts without HTML support get the body flattened to text, with
							// each line break turned into <br /> so lines survive in the HTML
							// description.
							htmlDescription = HtmlConversion.MakePlainTextFromHtml(innerHtml)
								.Replace(Environment.NewLine, @"<br />");
						}
					}
					else if (contentType.MediaType == "text/plain")
					{
						// Encoding first keeps characters such as < and & in the mail text from
						// being read as markup.
						htmlDescription = System.Net.WebUtility.HtmlEncode(innerHtml)
							.Replace(Environment.NewLine, @"<br />");
					}
				}
				// With autofill on, start is today's midnight and end is one second before the
				// next midnight (23:59:59 today); otherwise MinValue stands for no date.
				var start = MailClient.Program.Settings.TasksAutofillStart ? DateTime.Now.Date : DateTime.MinValue;
				var end = MailClient.Program.Settings.TasksAutofillEnd
					? DateTime.Now.Date.AddDays(1).AddSeconds(-1)
					: DateTime.MinValue;

				DateTime? reminderDateTime = CommonOperations.CalculateReminderAdvance(folder.DefaultTaskReminderAdvance);

				// Filled only when the target account accepts files; otherwise the task gets no
				// attachments.
				List<IAttachment> attachments = new();
				if (!UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.Files))
				{
					FormLongOperation.InitOperation(MailClient.Resources.UI.Mail.SavingAttachment, (cancellationToken) =>
					{
						IEnumerable<MailClient.Mail.Attachment> attachmentsToCopy = mailView.Attachments;
						// When inline links cannot be kept, the mail's linked resources are copied
						// as ordinary file attachments, matching the Discard mode used for the
						// HTML above.
						if (UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.InlineLinks))
						{
							attachmentsToCopy = attachmentsToCopy.Concat(mailView.LinkedResources);
						}

						foreach (var att in attachmentsToCopy)
						{
							// A null content stream becomes Stream.Null and a null file name
							// becomes an empty string, so each attachment is still created.
							using (var stream = att.ContentStream)
							{
								attachments.Add(new AttachmentComposer(contentStream: stream ?? Stream.Null,
									attachmentType: AttachmentType.File, fileName: att.FileName ?? string.Empty));
							}
						}
					});
				}

				TaskComposer task;
				var created = DateTime.UtcNow;
				// The reminder time goes in as UTC, or DateTime.MaxValue when the folder has no
				// default reminder advance.
				task = new TaskComposer(
					result: null,
					recurrenceRule: null,
					created: created,
					start: start,
					startUTC: start.ToUniversalTime(),
					startTimeZone: TimeZoneInfo.Local,
					end: end,
					endUTC: end.ToUniversalTime(),
					endTimeZone: TimeZoneInfo.Local,
					progressPercentage: default,
					complete: default,
					status: ScheduleStatus.InProgress,
					summary: mail.Envelope.Subject,
					description: htmlDescription,
					location: string.Empty,
					vCalendar: null,
					reminders: Array.Empty<string>(),
					attendees: recipientContacts,
					organizer: string.Empty,
					url: null,
					classification: ScheduleClass.None,
					transparency: ScheduleTransparency.Opaque,
					reminderAdvance: default,
					reminderDateTimeUTC: (reminderDateTime != null ? reminderDateTime.Value.ToUniversalTime() : DateTime.MaxValue),
					dateStamp: DateTime.MinValue,
					lastModified: DateTime.MinValue,
					lastModifiedTimeZone: TimeZoneInfo.Local,
					attachments: attachments);

				// The folder constructor fills its own defaults, which LoadDataFromTask then
				// replaces with the composed task's values.
				formTask taskForm = new formTask(folder);
				// Organizer fields are copied from the scheduling account only when the user has a
				// schedule role for this task.
				if (ScheduleRole.GetScheduleUserRole(task, out ISchedulingAccount schedulingAccount, out Attendee attendee) != ScheduleUserRole.None && schedulingAccount != null)
				{
					task.OrganizerDisplayName = schedulingAccount.UserDisplayName;
					task.OrganizerAddress = schedulingAccount.GetPrimaryUserAddress(folder);
					task.OrganizerSentBy = schedulingAccount.SentByAddress;
				}
				taskForm.LoadDataFromTask(task);
				// The folder constructor ends by clearing Changed, so it is raised again here to
				// mark the converted task as unsaved.
				taskForm.Changed = true;
				taskForm.Show();
			}
			catch (NotDownloadedException)
			{
				MailClient.Common.UI.MessageBox.Show(Forms.ItemWasnTDownloaded, Forms.ErrorTitle, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			catch (TargetInvocationException ex)
			{
				// Other TargetInvocationException causes end the method without a message.
				if (ex.InnerException is NotDownloadedException)
				{
					MailClient.Common.UI.MessageBox.Show(
						Forms.ItemWasnTDownloaded, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Opens a blank task whose defaults come from the folder constructor.
		/// </summary>
		public static void ShowTaskForm(Folder folder)
		{
			formTask taskForm = new(folder);
			taskForm.Show();
		}

		public static void ShowTaskForm(Folder folder, DateTime dueDate)
		{
			// Due is assigned after the constructor has applied the autofill setting, so the
			// caller's date wins.
			formTask taskForm = new(folder)
			{
				Due = dueDate
			};

			taskForm.Show();
		}

		public static void ShowTaskForm(TaskItem task, Folder targetFolder = null, Action saveAction = null, FocusedUIItem focused = FocusedUIItem.Unset)
		{
			// Forms are matched by TaskItem.Equals; a match is restored and no second form opens
			// for the same task.
			foreach (KeyValuePair<TaskItem, formTask> kvp in openedTaskForms)
			{
				if (kvp.Key.Equals(task))
				{
					CommonUIUtils.Restore(kvp.Value);
					return;
				}
			}

			formTask form = new formTask(task, targetFolder, focused);
			if (saveAction != null)
			{
				// The caller's saveAction runs each time this form raises ItemSaved.
				form.ItemSaved += (_, _) => saveAction();
			}

			// Registration must be paired with the FormClosed handler below, which removes the
			// entry when the window closes.
			openedTaskForms.Add(new KeyValuePair<TaskItem, formTask>(task, form));
			form.FormClosed += new FormClosedEventHandler(form_FormClosed);
			CommonUIUtils.Restore(form);
		}

		/// <summary>
		/// Removes the entry of the closed form; returning right after Remove ends the loop before
		/// the modified collection is enumerated again.
		/// </summary>
		private static void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			foreach (KeyValuePair<TaskItem, formTask> kvp in openedTaskForms)
			{
				if (kvp.Value == sender)
				{
					openedTaskForms.Remove(kvp);
					return;
				}
			}
		}

		private formTask()
		{
			InitializeComponent();

			// Toolbar and menu icons are assigned here from the shared image resources.
			this.stripButton_ActionButton.ImageList = MultiResImageResources.Save;

			this.stripButton_Attachment.ImageList =
				this.toolStripButton_BrowseFiles.ImageList = MultiResImageResources.Attachment;

			this.menuItem_PartStatus_Accepted.ImageList = MultiResImageResources.Tick;
			this.menuItem_PartStatus_Declined.ImageList = ImageResources.Cross;
			this.menuItem_PartStatus_Tentative.ImageList = MultiResImageResources.Tentative;
			this.menuItem_PartStatus_Completed.ImageList = MultiResImageResources.Completed;
			this.menuItem_PartStatus_InProgress.ImageList = MultiResImageResources.Inprogress;

			// Settings, folder history and settings-change subscriptions are set up only outside
			// the designer; Dispose uses the same check to unsubscribe.
			if (!UIUtils.DesignMode)
			{
				// set form mode only if its not designer - no point in loading it
				setFormMode(Program.Settings.TaskDetailShowInAdvancedMode ? FormMode.Advanced : FormMode.Simple);

				// create a "history" for a MoveToFolder and CopyToFolder buttons
				Program.MoveToFolderHistory.SetupMenuItemEvents(this.menuItem_Menu_Task_MoveToFolder, FolderType.Task, folder => MoveOrCopyToFolder(folder, true));
				// Both history menus route to MoveOrCopyToFolder, with true meaning move and false
				// meaning copy.
				Program.CopyToFolderHistory.SetupMenuItemEvents(this.menuItem_Menu_Task_CopyToFolder, FolderType.Task, folder => MoveOrCopyToFolder(folder, false));

				stripButton_QuickTexts.ImageList = MultiResImageResources.Quicktext;
				stripButton_Signatures.ImageList = MultiResImageResources.Signature;

				UISettingsManager.SettingsChanged += this.UISettingsManager_SettingsChanged;
			}

			// Status starts at the first entry, and the designer's window text is kept as the
			// default title.
			this.combo_General_Status.SelectedIndex = 0;
			this.defaultTitle = this.Text;

			this.organizer = null;

			// Signatures, quick texts and their separator are inserted at the front of the editor
			// toolbar before the loader adds its items.
			this.text_General_Description.Toolbar.Items.Insert(0, stripButton_Signatures);
			this.text_General_Description.Toolbar.Items.Insert(1, stripButton_QuickTexts);
			this.text_General_Description.Toolbar.Items.Insert(2, stripSeparator_SignaturesQuickTexts);
			this.text_General_Description.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = stripButton_QuickTexts.GroupKey });

			this.toolStripItemsLoader_HtmlEditor.ToolStrip = text_General_Description.Toolbar;
			toolStripItemsLoader_HtmlEditor.Load();
			// The attachment button is inserted at position 0 after loading, so it ends up ahead
			// of the signature and quick-text buttons.
			this.text_General_Description.Toolbar.Items.Insert(0, stripButton_Attachment);
			this.text_General_Description.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = stripButton_Attachment.GroupKey });
			// Adding the attachment group to the ';'-separated ignore list keeps the loader from
			// treating that group as its own.
			this.toolStripItemsLoader_HtmlEditor.IgnoredGroups += ";" + stripButton_Attachment.GroupKey;
			// Groups are refreshed only after all insertions so the toolbar layout reflects the
			// final item order.
			this.text_General_Description.Toolbar.RefreshGroups();

			// Images inserted into the description are embedded as base64 instead of linked.
			this.text_General_Description.WebBrowser.InsertImagesAsBase64Encoded = true;

			// Drag events on the embedded browser are forwarded to the form, so files dropped onto
			// the editor go through the form's own drag handling.
			this.text_General_Description.WebBrowser.DragEnter += (sender, e) =>
				this.OnDragEnter(e);

			this.text_General_Description.WebBrowser.DragDrop += (sender, e) =>
				this.OnDragDrop(e);

			this.menuItem_Menu_File_Print.ImageList = MultiResImageResources.Print;
			this.menuItem_Menu_File_Save.ImageList = MultiResImageResources.Save;
			this.menuItem_Menu_Task_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
			this.menuItem_Menu_Task_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
			this.menuItem_Menu_Task_Tag.ImageList = MultiResImageResources.TagOutline;
			this.menuItem_Menu_Task_Delete.ImageList = MultiResImageResources.Trash;
			this.menuItem_Menu_Task_Reply.ImageList = MultiResImageResources.Reply;
			this.menuItem_Menu_Task_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
			this.menuItem_Menu_Task_Forward.ImageList = MultiResImageResources.Forward;
			this.menuItem_Menu_Tools_SpellCheckLanguage.ImageList = MultiResImageResources.SpellcheckLanguage;
			this.menuItem_Menu_Tools_CheckSpelling.ImageList = MultiResImageResources.Spellcheck;
			
			// The quick-text and signature drop-downs are filled once the buttons sit in the
			// toolbar.
			ReloadDropDownButtonQuickText();
			ReloadDropDownButtonSignature();
		}

		/// <summary>
		/// Prepares a new, unsaved task for the folder: dates and reminder are filled from settings
		/// and folder defaults, then the dirty state is cleared.
		/// </summary>
		private formTask(Folder folder) : this()
		{
			if (folder != null)
			{
				// The given folder may be replaced by the substitute task folder that AccountUtils
				// supplies.
				folder = AccountUtils.GetSubstituteFolder(folder, FolderType.Task);
			}

			this.editRecurrence = true;
			this.folder = folder;
			this.comboRecurrence.Account = folder?.Account;

			this.comboRecurrence.Start = DateTime.Now;

			this.Start = MailClient.Program.Settings.TasksAutofillStart ? DateTime.Now.Date : DateTime.MinValue;
			// Unlike the mail path, autofilled Due here is today's midnight rather than 23:59:59.
			this.Due = MailClient.Program.Settings.TasksAutofillEnd ? DateTime.Now.Date : DateTime.MinValue;

			// set initial ReminderDate and ReminderTime according to user's default value (folder)
			DateTime? reminderDateTime = folder != null
				? CommonOperations.CalculateReminderAdvance(folder.DefaultTaskReminderAdvance)
				: null;
			// Without a folder or a default reminder advance, both reminder pickers are cleared to
			// null.
			if (reminderDateTime != null)
			{
				// set ReminderDate and ReminderTime to DateTimePicker components
				this.safeSetDateTimePickerValue(this.date_General_ReminderDate, this.date_General_ReminderTime, (DateTime)reminderDateTime);
			}
			else
			{
				// null
				this.date_General_ReminderDate.NullableValue = this.date_General_ReminderTime.NullableValue = null;
			}

			this.stripButtonTaskFolders_Folder.SelectedFolder = folder;

			// The defaults set above are not user edits, so every dirty flag is cleared last.
			this.Changed = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// Folder callbacks and the culture, settings and locale handlers are detached so these
			// event sources no longer refer to the closed form.
			this.DetachFolderCallbacks();
			MailClient.Utils.CultureChanger.Instance.CultureChanged -= this.Instance_CultureChanged;

			if (!UIUtils.DesignMode)
			{
				UISettingsManager.SettingsChanged -= this.UISettingsManager_SettingsChanged;
			}

			MailClient.Common.UI.SystemEvents.LocaleChanged -= this.SystemEvents_LocaleChanged;
			base.Dispose(disposing);
		}
	}
}
