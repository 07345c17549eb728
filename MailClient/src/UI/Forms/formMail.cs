/*
 * Shows one mail or one conversation in its own reading window, with toolbar buttons and menu
 * items for replying, forwarding, marking, moving and deleting. The static ShowMailForm overloads
 * keep one registry of open windows per kind of item, so asking for an item that is already open
 * restores that window instead of creating another; form_FormClosed removes the entry again.
 * Constructors chain from the parameterless one, which sets up controls and event handlers,
 * through the one that stores the view provider and sort order, to the one that stores the item.
 * loadMail and loadConversation switch the shown item and set the fields that the actions read.
 * Archive first moves to a neighbouring item through loadNextItem and closes the window when there
 * is none.
 */
using System.Windows.Forms;
using Xilium.CefGlue.WindowsForms;
using MailClient.Accounts;
using MailClient.Accounts.TrustedSenders;
using MailClient.Abstractions;
using MailClient.Categories;
using MailClient.Commands;
using MailClient.Common;
using MailClient.Common.Filters;
using MailClient.Common.Security;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Extensions.ControlToolStrip;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.Import;
using MailClient.Mail;
using MailClient.QuickActions;
using MailClient.Security;
using MailClient.Security.AntiSpam;
using MailClient.Settings;
using MailClient.Settings.ImportExport;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Data.Mail;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;
using MailClient.Storage.Views;
using MailClient.UI.Categories;
using MailClient.UI.Commands;
using MailClient.UI.Controls;
using MailClient.UI.Controls.ControlFolder;
using MailClient.UI.Controls.ControlGroup;
using MailClient.UI.Controls.ControlMessageDetail;
using MailClient.UI.Controls.ControlMessageDetail.ControlReminder;
using MailClient.UI.Mail;
using MailClient.UI.Shortcuts;
using MailClient.UI.Tasks;
using MailClient.UI.Widget;
using MailClient.Utils;
using ControlToolStrip = MailClient.Common.UI.Controls.ControlToolStrip;

namespace MailClient.UI.Forms
{
	/// <summary>
	/// Displays detail about mail item.
	/// </summary>
	[AppContextForm]
	public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
	{
		#region Nested Types

		/// <summary>
		/// Pairs a toolbar button with the menu item for the same action; mailToolStripPairs holds
		/// eleven such pairs built in the constructor.
		/// </summary>
		private class ToolStripPair
		{
			public ToolStripPair(ToolStripEx toolStripItem, ToolStripMenuItemEx menuItem)
			{
				ToolStripItem = toolStripItem;
				MenuItem = menuItem;
			}

			public ToolStripEx? ToolStripItem { get; set; }
			public ToolStripMenuItemEx? MenuItem { get; set; }
		}

		#endregion
		#region Fields

		private readonly List<ToolStripPair> mailToolStripPairs = new();

		#endregion
		#region Constructor

		/// <summary>
		/// InitializeComponent must run first, because every later step uses designer-created
		/// controls. The work inside the UIUtils.DesignMode checks needs the running application's
		/// shortcuts, settings and resources, so it is skipped when the form is opened in the
		/// designer. Previous and Next start disabled.
		/// </summary>
		internal formMail()
		{
			InitializeComponent();

			if (!UIUtils.DesignMode)
				ShortcutManager.ChangeShortcutsForForm(this);

			// The helper is bound to stripButton_Mark, and its CategoryChanged event is routed to
			// the same handler as the other category changes.
			markButtonCategoryMenu = new MarkButtonCategoriesHelper(stripButton_Mark);
			markButtonCategoryMenu.CategoryChanged += StripButton_Category_CategoriesChanged;

			mailToolStripPairs.Add(new(stripButton_ReplyAll, menuItem_Reply_ReplyAll));
			mailToolStripPairs.Add(new(stripButton_Forward, menuItem_Forward_Forward));
			mailToolStripPairs.Add(new(stripButton_ForwardAsAttachment, menuItem_Forward_ForwardAsAttachment));
			mailToolStripPairs.Add(new(stripButton_ForwardAsOriginal, menuItem_Forward_ForwardAsOriginal));
			mailToolStripPairs.Add(new(stripButton_Resend, menuItem_Forward_Resend));
			mailToolStripPairs.Add(new(stripButton_FollowUp, menuItem_Mark_FollowUp));
			mailToolStripPairs.Add(new(stripButton_MarkAsRead, menuItem_Mark_MarkAsRead));
			mailToolStripPairs.Add(new(stripButton_MarkAsUnread, menuItem_Mark_MarkAsUnread));
			mailToolStripPairs.Add(new(stripButton_MoveToArchive, menuItem_Mark_MoveToArchive));
			mailToolStripPairs.Add(new(stripButton_MoveToJunk, menuItem_Mark_MoveToJunk));
			mailToolStripPairs.Add(new(stripButton_MoveToInbox, menuItem_Mark_MoveToInbox));

			BackColor = ProfessionalColors.ToolStripContentPanelGradientEnd;

			if (!UIUtils.DesignMode)
			{
				// Builds the toolbar items from the stored layout;
				// UISettingsManager_SettingsChanged calls it again when settings change.
				toolStripItemsLoader_Mail.Load();

				// These two static subscriptions are removed in Dispose; otherwise the static
				// publishers would keep this form alive after it closes.
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
				UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;
				controlMessageDetail1.WebBrowser.LoadEnd += WebBrowser_LoadEnd;

				menuItem_View_Previous.Enabled = false;
				menuItem_View_Next.Enabled = false;
				stripButton_Previous.Enabled = false;
				stripButton_Next.Enabled = false;

				// ImageList
				stripButton_Reply.ImageList = MultiResImageResources.Reply;
				stripButton_Forward.ImageList = MultiResImageResources.Forward;
				stripButton_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				stripButton_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				stripButton_Delete.ImageList = MultiResImageResources.Trash;
				stripButton_Previous.ImageList = MultiResImageResources.Up;
				stripButton_Next.ImageList = MultiResImageResources.Down;
				stripButton_Tag.ImageList = MultiResImageResources.TagOutline;
				stripButton_FollowUp.ImageList = MultiResImageResources.FlagOutline;
				stripButton_Print.ImageList = MultiResImageResources.Print;
				stripButton_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
				stripButton_MoveToInbox.ImageList = MultiResImageResources.MoveToInbox;
				stripButton_MoveToJunk.ImageList = MultiResImageResources.Junk;
				stripButton_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
				stripButton_CreateTaskFromMessage.ImageList = MultiResImageResources.CreateTask;
				stripButton_CreateEventFromMessage.ImageList = MultiResImageResources.CreateEvent;
				stripButton_MoveToArchive.ImageList = MultiResImageResources.Archive;
				stripButton_MarkAsRead.ImageList = MultiResImageResources.Read;
				stripButton_MarkAsUnread.ImageList = MultiResImageResources.Unread;
				stripButton_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
				stripButton_Snooze.ImageList = MultiResImageResources.Snooze;
				stripButton_WatchForReply.ImageList = MultiResImageResources.WatchOutline;
				stripButton_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				stripButton_EditNote.ImageList = MultiResImageResources.Note;
				stripButton_Mark.ImageList = MultiResImageResources.Mark;
				stripButton_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				stripButton_Resend.ImageList = MultiResImageResources.Resend;
				menuItem_Main_File_Print.ImageList = MultiResImageResources.Print;
				menuItem_Main_File_SaveAs.ImageList = MultiResImageResources.Save;
				menuItem_Actions_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
				menuItem_Actions_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
				menuItem_Actions_Tag.ImageList = MultiResImageResources.TagOutline;
				menuItem_Actions_Classification.ImageList = MultiResImageResources.Categories;
				menuItem_Actions_Delete.ImageList = MultiResImageResources.Trash;
				menuItem_Actions_Reply.ImageList = MultiResImageResources.Reply;
				menuItem_Actions_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
				menuItem_Actions_Forward.ImageList = MultiResImageResources.Forward;
				menuItem_Actions_Forward1.ImageList = MultiResImageResources.Forward;
				menuItem_Actions_Resend.ImageList = MultiResImageResources.Resend;
				menuItem_Actions_Flag.ImageList = MultiResImageResources.FlagOutline;
				menuItem_Actions_Snooze.ImageList = MultiResImageResources.Snooze;
				menuItem_Context_WatchForReply.ImageList = MultiResImageResources.WatchOutline;
				menuItem_Actions_MoveToInbox.ImageList = MultiResImageResources.MoveToInbox;
				menuItem_Actions_MoveToJunk.ImageList = MultiResImageResources.Junk;
				menuItem_Actions_MoveToArchive.ImageList = MultiResImageResources.Archive;
				menuItem_Actions_MarkAsRead.ImageList = MultiResImageResources.Read;
				menuItem_Actions_MarkAsUnread.ImageList = MultiResImageResources.Unread;
				menuItem_Actions_Meeting.ImageList = MultiResImageResources.CreateEvent;
				menuItem_Actions_Task.ImageList = MultiResImageResources.CreateTask;
				menuItem_Actions_EditNote.ImageList = MultiResImageResources.Note;
				menuItem_Forward_Resend.ImageList = MultiResImageResources.Resend;
				menuItem_Forward_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				menuItem_Forward_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				menuItem_Reply_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
				menuItem_ReplyAll_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
				menuItem_Reply_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_ReplyAll_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_Actions_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				menuItem_Actions_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				menuItem_Forward_Forward.ImageList = MultiResImageResources.Forward;

				// The four history helpers wire the move and copy controls to MoveOrCopyToFolder;
				// true means move and false means copy, and only mail folders are offered.
				Program.MoveToFolderHistory.SetupStripButtonEvents(
					stripButton_MoveToFolder,
					FolderType.Mail,
					(Folder f) => MoveOrCopyToFolder(true, f)
				);

				Program.CopyToFolderHistory.SetupStripButtonEvents(
					stripButton_CopyToFolder,
					FolderType.Mail,
					(Folder f) => MoveOrCopyToFolder(false, f)
				);

				Program.MoveToFolderHistory.SetupMenuItemEvents(
					menuItem_Actions_MoveToFolder,
					FolderType.Mail,
					(Folder f) => MoveOrCopyToFolder(true, f)
				);

				Program.CopyToFolderHistory.SetupMenuItemEvents(
					menuItem_Actions_CopyToFolder,
					FolderType.Mail,
					(Folder f) => MoveOrCopyToFolder(false, f)
				);

				// Adds one item with empty text, so the classification submenu starts with one
				// dropdown entry rather than none.
				menuItem_Actions_Classification.DropDownItems.Add(string.Empty);
			}
		}

		/// <summary>
		/// Shared by both item constructors. A null sortFields becomes an empty array, so the field
		/// is never null after construction.
		/// </summary>
		private formMail(
			IViewProvider? viewProvider,
			ViewModifiers viewModifiers,
			SortField[]? sortFields)
			: this()
		{
			this.sortFields = sortFields ?? Array.Empty<SortField>();
			this.viewProvider = viewProvider;
			this.viewModifiers = viewModifiers;
		}

		private formMail(
			IMail mail,
			IViewProvider? viewProvider,
			ViewModifiers viewModifiers,
			SortField[]? sortFields)
			: this(viewProvider, viewModifiers, sortFields)
		{
			this.mail = mail;
		}

		/// <summary>
		/// For a conversation, messageItem and conversation point to the same object. The mail
		/// constructor sets only mail; loadMail sets messageItem later.
		/// </summary>
		private formMail(
			ConversationItem conversation,
			IViewProvider? viewProvider,
			ViewModifiers viewModifiers,
			SortField[]? sortFields)
			: this(viewProvider, viewModifiers, sortFields)
		{
			messageItem = this.conversation = conversation;
		}

		#endregion
		#region Overrides

		/// <summary>
		/// Cleanup runs only when disposing is true and components exists. The static handlers are
		/// removed first, then the designer components are disposed. Each item view has its
		/// CollectionChanged handler detached before disposal and is set to null, so later code
		/// sees no view.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				ShortcutManager.ShortcutsChanged -= ShortcutManager_ShortcutsChanged;
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;

				components.Dispose();

				if (mailItemsView != null)
				{
					mailItemsView.CollectionChanged -= mailItemsView_CollectionChanged;
					mailItemsView.Dispose();
					mailItemsView = null;
				}

				if (conversationItemsView != null)
				{
					conversationItemsView.CollectionChanged -= conversationItemsView_CollectionChanged;
					conversationItemsView.Dispose();
					conversationItemsView = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion
		#region Methods

		/// <summary>
		/// Opens a mail with no surrounding view, so there are no neighbours to step to; modifiers
		/// are default and there is no sort order.
		/// </summary>
		public static void ShowMailForm(IMail mail)
		{
			ShowMailForm(mail, null, ViewModifiers.Default, null);
		}

		/// <summary>
		/// The registry is created on first use. The scan uses Equals, so an equal mail object also
		/// finds the existing window; that window is restored and no new form is built. Otherwise
		/// the new form is registered before it is shown, and FormClosed is hooked so the entry is
		/// removed later. Restore is skipped if the new form is already disposed.
		/// </summary>
		public static void ShowMailForm(
			IMail mail,
			IViewProvider? viewProvider,
			ViewModifiers viewModifiers,
			SortField[]? sortFields)
		{
			openedMailForms ??= new List<Tuple<IMail, formMail>>();

			foreach (Tuple<IMail, formMail> openedMail in openedMailForms)
				if (openedMail.Item1.Equals(mail))
				{
					CommonUIUtils.Restore(openedMail.Item2);
					return;
				}

			formMail formMail = new(mail, viewProvider, viewModifiers, sortFields);
			openedMailForms.Add(new(mail, formMail));
			formMail.FormClosed += form_FormClosed;

			if (!formMail.IsDisposed)
				CommonUIUtils.Restore(formMail);
		}

		/// <summary>
		/// Same reuse rule as the mail overload, but with its own registry keyed by
		/// ConversationItem; the new form is restored without a disposed check.
		/// </summary>
		public static void ShowMailForm(
			ConversationItem conversation,
			IViewProvider? viewProvider,
			ViewModifiers viewModifiers,
			SortField[]? sortFields)
		{
			openedConversationForms ??= new List<Tuple<ConversationItem, formMail>>();

			foreach (Tuple<ConversationItem, formMail> openedConversation in openedConversationForms)
				if (openedConversation.Item1.Equals(conversation))
				{
					CommonUIUtils.Restore(openedConversation.Item2);
					return;
				}

			formMail formMail = new(conversation, viewProvider, viewModifiers, sortFields);
			openedConversationForms.Add(new(conversation, formMail));
			formMail.FormClosed += form_FormClosed;
			CommonUIUtils.Restore(formMail);
		}

		/// <summary>
		/// One handler serves both registries and removes the first entry whose form is the sender.
		/// The break after Remove is required: continuing a foreach over a list that was just
		/// changed throws InvalidOperationException.
		/// </summary>
		private static void form_FormClosed(object? sender, FormClosedEventArgs e)
		{
			if (openedMailForms != null)
			{
				foreach (Tuple<IMail, formMail> formPair in openedMailForms)
					if (formPair.Item2 == sender)
					{
						openedMailForms.Remove(formPair);
						break;
					}
			}

			if (openedConversationForms != null)
			{
				foreach (Tuple<ConversationItem, formMail> formPair in openedConversationForms)
					if (formPair.Item2 == sender)
					{
						openedConversationForms.Remove(formPair);
						break;
					}
			}
		}

		/// <summary>
		/// Applies the saved zoom and the custom Follow Up shortcut. Any toolbar alignment setting
		/// other than Left is mapped to Right. Without a view provider there are no neighbours, so
		/// Previous and Next stay disabled. loaded is set last, so setTheme redraws the content
		/// only once loading is done.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			controlMessageDetail1.Zoom = Program.Settings.EmailViewZoomFactor;
			menuItem_Actions_Flag.ShortcutKeys = ShortcutManager.GetCustomShortcut(GetType(), "FollowUp");
			toolStrip_Main.ItemsAlignment = (CommonSettings.ToolbarAlignment_Other == ControlToolStrip.ToolStripAlignment.Left) ? ControlToolStrip.ToolStripAlignment.Left : ControlToolStrip.ToolStripAlignment.Right;

			if (viewProvider == null)
			{
				stripButton_Previous.Enabled = false;
				stripButton_Next.Enabled = false;
			}

			// Both AI reply items are hidden unless the build includes the AI feature and the user
			// setting is on; both conditions must hold.
			if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) || !Program.Settings.EnableArtificialIntelligence)
			{
				menuItem_Reply_ReplyWithAI.Available = false;
				menuItem_ReplyAll_ReplyWithAI.Available = false;
			}

			// Subscribed here rather than in the constructor; Dispose removes it.
			ShortcutManager.ShortcutsChanged += ShortcutManager_ShortcutsChanged;

			loaded = true;
		}

		/// <summary>
		/// Rebuilds the toolbar and applies the alignment again, using the same Left-or-Right
		/// mapping as OnLoad.
		/// </summary>
		private void UISettingsManager_SettingsChanged(object? sender, EventArgs e)
		{
			toolStripItemsLoader_Mail.Load();
			// Load UI settings
			toolStrip_Main.ItemsAlignment = (CommonSettings.ToolbarAlignment_Other == ControlToolStrip.ToolStripAlignment.Left) ? ControlToolStrip.ToolStripAlignment.Left : ControlToolStrip.ToolStripAlignment.Right;
		}

		private void CultureChanger_CultureChanged(object? sender, EventArgs e)
		{
			controlMessageDetail1.ForceRefresh();
		}

		/// <summary>
		/// The background is made opaque on Windows and copied to the toolbar. After load, the
		/// detail control is cleared with null and then given the item again, so it is drawn once
		/// more in the new theme. A conversation takes precedence over a single mail.
		/// </summary>
		protected override void setTheme(IColorTheme theme)
		{
			base.setTheme(theme);
			BackColor = CommonPaintUtils.EnsureOpaqueOnWindows(theme.ReadMailFormBackground);
			toolStrip_Main.BackColor = BackColor;

			if (loaded)
			{
				if (conversation != null)
				{
					controlMessageDetail1.Refresh((ConversationItem?)null);
					controlMessageDetail1.Refresh(conversation);
				}
				else if (mail != null)
				{
					controlMessageDetail1.Refresh((IMail?)null);
					controlMessageDetail1.Refresh(mail);
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Focus moves to the browser only when it is still a child of this form.
			if (Contains(controlMessageDetail1.WebBrowser))
				ActiveControl = controlMessageDetail1.WebBrowser;

			base.OnFormClosing(e);
		}

		/// <summary>
		/// Keys are checked in a fixed order, and each match returns true so the base class never
		/// sees the key: Esc closes, Ctrl+N opens a new message, then menu shortcuts, category
		/// shortcuts, F3 for Find and last the delete shortcut.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs e = new(keyData);

			// Esc
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
				return true;
			}

			// Ctrl+N
			if (e.KeyCode == Keys.N && e.Modifiers == Keys.Control)
			{
				UIUtils.ShowNewMessage(null);
				return true;
			}

			// Clicks the first item in the main menu dropdown whose shortcut matches the pressed
			// keys.
			foreach (ToolStripMenuItem menuItem in toolStripButton_Menu.DropDownItems)
				if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(menuItem, e.KeyData))
					return true;

			// A key bound to a category toggles that category on the shown item, but only if the
			// category applies to mail; other categories fall through to the later checks.
			if (!e.Handled && Program.CategoryManager.GetCategory(e.KeyData) is CategoryItem category && category.ParentTypes.HasFlag(ItemType.Mail))
			{
				stripButton_Tag.ToggleCategory(category);
				return true;
			}

			// F3
			if (!e.Handled && e.Modifiers == Keys.None && e.KeyCode == Keys.F3)
			{
				menuItem_Edit_Find_Click(this, EventArgs.Empty);
				return true;
			}

			// Uses the shortcut configured for the delete menu item on this form type. The
			// argument is true only when Shift is the sole modifier being held.
			if (ShortcutManager.IsValidMenuShortcut(typeof(formMail), menuItem_Actions_Delete, keyData))
			{
				delete(ModifierKeys == Keys.Shift);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// storedMail is null when the mail is not a MailItem. In that case, and for mail in a
		/// read-only folder, the tag, archive and flag controls are left unchanged. The detail view
		/// and toolbar are refreshed in every case.
		/// </summary>
		private void loadMail(IMail mail)
		{
			this.mail = mail;
			Text = mail.Envelope.Subject;
			messageItem = storedMail = mail as MailItem;
			bool isReadOnly = storedMail?.Folder?.IsReadOnly == true;

			if (storedMail != null && !isReadOnly)
			{
				stripButton_Tag.Visibility = ControlToolStrip.ToolStripItemVisibility.Visible;
				stripButton_Tag.SetSource(storedMail, ItemType.Mail, storedMail.Folder?.Account as ICategoryAccount);

				IAccountWithFolder? account = storedMail.Folder?.Account as IAccountWithFolder;
				bool canArchive = (account != null && !isReadOnly && account.CanHaveSpecialFolder(SpecialFolderType.Archive));
				// The folder of the view the window was opened from wins over the mail's own
				// folder.
				Folder? folder = viewProvider as Folder ?? storedMail.Folder;
				// Archive needs an account that supports an archive folder, and then either an
				// archivable folder or a Gmail All or label folder tied to the inbox. Example:
				// mail in a label folder whose AssociatedCategoryName is not \Inbox can still be
				// archived if its own CategoryNames contain \Inbox.
				canArchive &= folder.IsArchivableFolder() || (folder != null && folder.IsGmailAllOrLabelFolder() && ("\\Inbox".Equals(folder.AssociatedCategoryName, StringComparison.OrdinalIgnoreCase) || storedMail.CategoryNames.Contains("\\Inbox")));

				menuItem_Mark_MoveToArchive.Visible = menuItem_Actions_MoveToArchive.Visible = canArchive;
				stripButton_MoveToArchive.Visibility = canArchive ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;

				menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = storedMail.Flagged;
			}

			controlMessageDetail1.Refresh(mail);
			refreshToolStripButtons();
		}

		/// <summary>
		/// Read-only state comes from the account's folder, looked up by AccountId. The archive
		/// check is narrowed by folder only when the view is a folder and the conversation lacks
		/// the \Inbox category; otherwise the account's archive support alone decides.
		/// </summary>
		private void loadConversation(ConversationItem conversation)
		{
			messageItem = this.conversation = conversation;
			Text = conversation.Subject;
			stripButton_Tag.Visibility = ControlToolStrip.ToolStripItemVisibility.Visible;
			stripButton_Tag.SetSource(conversation, ItemType.Mail, conversation.Folder?.Account as ICategoryAccount);

			IAccountWithFolder? account = Program.AccountManager.GetAccountById(conversation.AccountId) as IAccountWithFolder;
			bool isReadOnly = account?.FolderCache.AccountFolder?.IsReadOnly ?? false;
			bool canArchive = (account != null && !isReadOnly && account.CanHaveSpecialFolder(SpecialFolderType.Archive));

			if (viewProvider is Folder folder && !conversation.CategoryNames.Contains("\\Inbox"))
				canArchive &= folder.IsArchivableFolder() || ("\\Inbox".Equals(folder.AssociatedCategoryName, StringComparison.OrdinalIgnoreCase));

			menuItem_Mark_MoveToArchive.Visible = menuItem_Actions_MoveToArchive.Visible = canArchive;
			stripButton_MoveToArchive.Visibility = canArchive ? ControlToolStrip.ToolStripItemVisibility.Visible : ControlToolStrip.ToolStripItemVisibility.Collapse;

			menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = conversation.IsFlagged;

			// In a Drafts view drafts are expanded, and in a Sent view sent messages are expanded.
			// Any other folder view expands unread messages instead.
			if (viewProvider is Folder viewFolder)
			{
				controlMessageDetail1.ExpandDraft = viewFolder.SpecialType == SpecialFolderType.Drafts;
				controlMessageDetail1.ExpandSent = viewFolder.SpecialType == SpecialFolderType.Sent;
				controlMessageDetail1.ExpandUnread = !controlMessageDetail1.ExpandDraft && !controlMessageDetail1.ExpandSent;
			}

			controlMessageDetail1.Refresh(conversation);
			refreshToolStripButtons();
		}

		/// <summary>
		/// The items are copied before loadNextItem switches the shown item, so the archive acts on
		/// the messages that were on screen. The window closes only when no neighbour could be
		/// loaded.
		/// </summary>
		private void MoveToArchive()
		{
			var itemsToArchive = new List<MailItem>(ActiveItems);
			bool hasNextItem = loadNextItem();
			CommonOperations.MoveToArchive(itemsToArchive);
			if (!hasNextItem)
				Close();
		}

		/// <summary>
		/// This overload closes only when the shared operation returns true, using this form as
		/// owner; the typed overload below always closes.
		/// </summary>
		private void moveToSpam()
		{
			if (CommonOperations.MoveMessagesToSpam(this, ActiveItems))
				Close();
		}

		private void moveToSpam(MoveToSpamCommand.MoveToSpamType type)
		{
			CommonOperations.MoveToSpam(ActiveItems, type);
			Close();
		}

		private void moveToInbox()
		{
			if (CommonOperations.MoveMessagesToInbox(this, ActiveItems))
				Close();
		}

		private void moveToInbox(MoveOutFromSpamCommand.MoveToInboxType type)
		{
			CommonOperations.MoveToInbox(ActiveItems, type);
			Close();
		}

		/// <summary>
		/// The setting picks which direction to try first, and the other direction is the fallback.
		/// Mail neighbours are tried before conversation neighbours. Returns false when neither
		/// yields an item, and callers then close the window.
		/// </summary>
		private bool loadNextItem()
		{
			IMail? mailToShow;
			if (Program.Settings.AfterDeletingMessageSelectPrevious)
				mailToShow = getPreviousMessage(false) ?? getNextMessage(false);
			else
				mailToShow = getNextMessage(false) ?? getPreviousMessage(false);

			if (mailToShow != null)
			{
				loadMail(mailToShow);
				return true;
			}

			ConversationItem? conversationToShow;
			if (Program.Settings.AfterDeletingMessageSelectPrevious)
				conversationToShow = getPreviousConversation(false) ?? getNextConversation(false);
			else
				conversationToShow = getNextConversation(false) ?? getPreviousConversation(false);
			if (conversationToShow != null)
			{
				loadConversation(conversationToShow);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns -1 when there is no mail view or the shown mail is not a stored MailItem.
		/// </summary>
		private int getMailIndex()
		{
			if (mailItemsView != null && storedMail != null)
				return mailItemsView.IndexOf(storedMail);

			return -1;
		}

		/// <summary>
		/// Returns -1 when there is no conversation view or no conversation is shown.
		/// </summary>
		private int getConversationIndex()
		{
			if (conversationItemsView != null && conversation != null)
				return conversationItemsView.IndexOf(conversation);

			return -1;
		}
		#endregion
	}
}
