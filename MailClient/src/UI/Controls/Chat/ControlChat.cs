/*
 * Builds and wires the chat view: a browser that shows the conversation, and a message composer
 * (textMessage) with its own embedded browser, toolbar and popups for @ mentions, # channels and
 * colon emoji. The constructor must run after InitializeComponent; it regroups the composer
 * toolbar and restores its saved layout. Outside design mode it also subscribes to theme, clock,
 * settings, IM and file-transfer events. The first load in the chat browser shows a placeholder
 * page, hides the overlay and registers the page callbacks. When the composer's page loads, its
 * scripts, theme style and send-on-Enter flag are injected. The public properties read from
 * chatProperties and return null while no chat is set.
 */
using static MailClient.Common.UI.InternetProtocol;
using MailClient.Accounts;
using MailClient.Accounts.Attachments;
using MailClient.Accounts.IM;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.Diagnostics;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Interop.Handlers;
using MailClient.Resources;
using MailClient.Resources.UI;
using MailClient.Storage.Views;
using MailClient.Storage.Application.Contact;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls.Emoticons;
using MailClient.UI.Controls.ModernActivityIndicator;
using MailClient.UI.EditHistory;
using MailClient.UI.EditHistory.Views;
using MailClient.UI.Forms;
using MailClient.Utils;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

using TimersTimer = System.Timers.Timer;
using ThreadTimer = System.Threading.Timer;
using Xilium.CefGlue;
using MailClient.Storage.Application.IM;
using MailClient.IM.IncomingCalendar;
using MailClient.IM.TextMessageFormatting.Helpers;
using MailClient.UI.Controls.HtmlAttachmentsTable;
using Xilium.CefGlue.WindowsForms;
using MailClient.UI.MediaViewing;

namespace MailClient.UI.Controls.Chat
{
	public partial class ControlChat : UserControl, IUIDispatcher
	{
		#region Variables

		private const int AVATAR_SIZE = 32;
		private int currentMessageID = 1;
		private string currentMessageDateTimeString = string.Empty;
		private ChatStateType ownChatState;
		private bool canUpdateLastRead = true;

		private List<string> availableAvatars = new List<string>();
		/// <summary>
		/// Carries the group key "nonFormat", which the toolbar loader is told to ignore below; it
		/// is inserted at the front of the composer toolbar, after the attachment and mention
		/// buttons.
		/// </summary>
		private ControlToolStripSeparator toolStripSeparator = new ControlToolStripSeparator() { GroupKey = "nonFormat" };
		/// <summary>
		/// Both lists are created empty in the constructor; the Ctrl+Up shortcut searches messages
		/// for the newest outgoing entry.
		/// </summary>
		private List<IIMMessage> messages;
		private List<IIMMessage> threadReplies;
		public IIMMessage SelectedMessage { get; private set; }

		private const int PageSize = 30;
		/// <summary>
		/// Shows detail balloons that take focus and do not hide on mouse leave; the chat browser
		/// is disabled while one is shown.
		/// </summary>
		private BalloonManager balloonManager;
		/// <summary>
		/// Shows tooltips that hide on mouse leave and never take focus.
		/// </summary>
		private BalloonManager tooltipManager;
		private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
		private ChatAtMentionPopupWindowHelper atMentionPopupHelper;
		private ChatHashChannelPopupWindowHelper hashChannelPopupHelper;
		private ChatColonEmojiPopupWindowHelper emojiPopupHelper;
		private ControlTypingLabel controlTyping;
		private ChatProperties chatProperties;
		private IMessageHistoryProvider historyProvider;
		private TextMessageDebouncer textMessageDebouncer;
		private IMFlags currentMessageDirection;
		private bool loadingFinished;
		private bool isFirstMessage = true;
		private bool scrolledToEnd;
		private bool focusInEditControl;
		private string editingMessageId;
		private bool updateComposing;
		private DateTime? lastComposing;
		private int sendingMessages;
		private bool deletePassphraseOnClose;
		private bool shouldActivateTextBox;
		private ICollectionView<Storage.Application.IM.IMMessage> chatMessagesView;
		private IIMMessage hoveredReactionMessage;
		private CancellationTokenSource tokenSource;

		public event EventHandler<EventArgs> EscKey;
		public event EventHandler<IIMMessage> SelectedMessageChanged;
		public event EventHandler<EventArgs> SelectedChannelChanged;

		private Dictionary<string, Size> imageSizeCache = new Dictionary<string, Size>();
		private const string showOlderMessagesClass = "showoldermessages";
		private const string showLaterMessagesClass = "showlatermessages";
		private const string loadingClass = "loading";
		private const string threadMessageClass = "threadmessage";
		private const string errorOccurredClass = "erroroccurred";
		/// <summary>
		/// Set once the composer has loaded a real page (not about:blank) and its scripts have been
		/// injected.
		/// </summary>
		private bool textMessageInitialized;
		private bool scriptsCreated;
		private CancellationTokenSource markLastMessageCancellationTokenSource;
		private Task lastMessageTask;
		private bool dontScroll;

		/// <summary>
		/// Readonly, so only the constructor can assign it; it does so after the toolbar setup.
		/// </summary>
		private readonly List<IMFileTransfer> listFileTransfersToBeAdded;
		private WebClient webClient;

		private IContainer components;
		private System.Windows.Forms.Timer timerActivity;
		private CefWebBrowserEx webBrowser;
		private ContextMenuStripEx menuStripWebBrowser;
		private ToolStripMenuItemEx menuItem_WebBrowser_Copy;
		private ToolStripMenuItemEx menuItem_WebBrowser_SelectAll;
		private ToolStripMenuItemEx menuItem_WebBrowser_CopyLinkAddress;
		private ToolStripMenuItemEx menuItem_WebBrowser_OpenImage;
		private ToolStripMenuItemEx menuItem_WebBrowser_DownloadImage;
		private System.Windows.Forms.ToolStripSeparator menuItem_WebBrowser_Separator1;
		private TableLayoutPanelEx tableLayoutPanel;
		private ControlToolStripButtonSendMessage stripButton_Send;
		private ControlToolStripButton stripButton_CancelEdit;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelOverlay;
		private ToolStripMenuItemEx menuItem_WebBrowser_ReplyInThread;
		private ToolStripMenuItemEx menuItem_WebBrowser_AddReaction;
		private ToolStripMenuItemEx menuItem_WebBrowser_Share;
		private ToolStripMenuItemEx menuItem_WebBrowser_Save;
		private ToolStripMenuItemEx menuItem_WebBrowser_RemindMe;
		private ToolStripMenuItemEx menuItem_WebBrowser_Invite;
		private ToolStripMenuItemEx menuItem_WebBrowser_Delete;
		private controlMessageEditor textMessage;
		private ControlAttachmentsNonMail controlAttachments;
		private ControlToolStripButton stripButton_Attachment;
		private ControlToolStripButton stripButton_Mentions;
		private LabelEx labelTyping;

		public string TextMessageText { get; private set; } = string.Empty;

		/// <summary>
		/// Read from settings on each access; its value is passed to the composer page as
		/// sendOnEnter when that page loads.
		/// </summary>
		public bool SendMessageOnEnter => Program.Settings.SendMessageOnEnter;

		#endregion

		#region Constructor

		/// <summary>
		/// Used by the designer; builds the non-sidebar variant.
		/// </summary>
		public ControlChat() : this(false) { }

		/// <summary>
		/// isSidebar only affects the background colour, and only when the active theme is dark.
		/// </summary>
		public ControlChat(bool isSidebar)
		{
			// Must run first: every step below uses controls it creates, such as textMessage,
			// labelTyping and webBrowser.
			InitializeComponent();

			this.balloonManager = new BalloonManager(this);
			this.balloonManager.HideBalloonOnMouseLeave = false;
			this.balloonManager.FocusBalloon = true;
			this.balloonManager.DetailPadding = new Padding(6);
			// The chat browser is disabled while a detail balloon is open and enabled again when
			// it closes.
			this.balloonManager.BalloonHidden += delegate (object s, EventArgs e) { this.webBrowser.Enabled = true; };
			this.balloonManager.BalloonShown += delegate (object s, EventArgs e) { this.webBrowser.Enabled = false; };

			this.tooltipManager = new BalloonManager(this);
			this.tooltipManager.HideBalloonOnMouseLeave = true;
			this.tooltipManager.FocusBalloon = false;

			// All three popup helpers are attached to the composer's browser, not the chat view,
			// and are created with the designer's components container.
			this.atMentionPopupHelper = new ChatAtMentionPopupWindowHelper(this.components);
			this.atMentionPopupHelper.DropShadowEnabled = false;
			this.atMentionPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.atMentionPopupHelper.Browser = textMessage.WebBrowser;
			this.atMentionPopupHelper.DefaultSuggestions += GetDefaultContactSuggestions;

			this.hashChannelPopupHelper = new ChatHashChannelPopupWindowHelper(this.components);
			this.hashChannelPopupHelper.DropShadowEnabled = false;
			this.hashChannelPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.hashChannelPopupHelper.Browser = textMessage.WebBrowser;
			this.hashChannelPopupHelper.DefaultSuggestions += GetDefaultChannelSuggestions;

			this.emojiPopupHelper = new ChatColonEmojiPopupWindowHelper(this.components);
			this.emojiPopupHelper.DropShadowEnabled = false;
			this.emojiPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.emojiPopupHelper.Browser = textMessage.WebBrowser;

			this.controlTyping = new ControlTypingLabel(this.labelTyping);

			this.textMessageDebouncer = new TextMessageDebouncer(this.textMessage);

			this.menuItem_WebBrowser_AddReaction.ImageList = MultiResImageResources.Smile;
			this.menuItem_WebBrowser_Delete.ImageList = MultiResImageResources.Trash;
			this.menuItem_WebBrowser_Invite.ImageList = MultiResImageResources.NewContact;
			this.menuItem_WebBrowser_Save.ImageList = MultiResImageResources.Save;
			this.menuItem_WebBrowser_RemindMe.ImageList = MultiResImageResources.Reminder;
			this.menuItem_WebBrowser_ReplyInThread.ImageList = MultiResImageResources.Threads;
			this.menuItem_WebBrowser_Share.ImageList = MultiResImageResources.Share;

			webBrowser.LoadStarted += new EventHandler<LoadStartEventArgs>(this.webBrowser_LoadStarted);
			webBrowser.LoadError += delegate (object s, LoadErrorEventArgs e) { };

			this.webClient = new WebClient();
			this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.WebClient_DownloadFileCompleted);

			this.toolStripItemsLoader_HtmlEditor = new ToolStripItemsLoader(this.components);
			this.toolStripItemsLoader_HtmlEditor.HiddenItemPosition = ToolStripItemPosition.Overflow;

			// Toolbar items named here keep their group and are set to the Shared position. Any
			// other item, unless its group is "customize", is moved to "simpleFormat".
			var keptItems = new string[] {
				"stripButton_PaintFormat",
				"stripButton_Font",
				"stripButton_Outdent",
				"stripButton_Indent",
				"stripButton_TextAlign",
				"stripButton_LeftToRight",
				"stripButton_RightToLeft",
				"stripButton_InsertTable",
				"stripButton_InsertImage"
			};

			foreach (var item in this.textMessage.Toolbar.Items)
			{
				if (item.GroupKey == "customize")
					continue;

				if (!keptItems.Contains(item.Name))
					item.GroupKey = "simpleFormat";
				else
					item.Position = ToolStripItemPosition.Shared;
			}

			// Inserting at 0 and then 1 puts "nonFormat" first and "simpleFormat" second, ahead of
			// the existing groups.
			this.textMessage.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = "nonFormat" });
			this.textMessage.Toolbar.ItemGroups.Insert(1, new ToolStripItemGroup() { GroupName = "simpleFormat" });

			// The loader needs its toolbar, settings key and ignored groups before Load restores
			// the layout saved under that key.
			this.toolStripItemsLoader_HtmlEditor.ToolStrip = this.textMessage.Toolbar;
			this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_ChatMessageComposer";
			this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;nonFormat";
			this.toolStripItemsLoader_HtmlEditor.Load();

			// Each toolbar change is saved straight away under the same key.
			this.textMessage.ToolBarChanged += delegate (object s, EventArgs e) { this.toolStripItemsLoader_HtmlEditor.Save(); };
			this.textMessage.ToolBarCustomizeNeeded += delegate (object s, EventArgs e)
			{
				using (FormEditToolStripItems form = new FormEditToolStripItems(new ToolStripItemsLoader[] { this.toolStripItemsLoader_HtmlEditor }))
					form.ShowDialog(this);
			};

			this.messages = new List<IIMMessage>();
			this.threadReplies = new List<IIMMessage>();
			this.listFileTransfersToBeAdded = new List<IMFileTransfer>();

			this.textMessage.ShowEditItemsInContextMenu = false;

			this.textMessage.stripButton_Emoticons.DropDownDirection = ToolStripDropDownDirection.AboveRight;
			this.textMessage.stripButton_Emoticons.ItemSelected += this.StripButton_Emoticons_ItemSelected;

			// Read once here, so the recoloured mention icons and the background keep this theme's
			// colours.
			var theme = ThemeManager.Instance.GetActiveTheme(this);

			// Global singletons and user settings are not touched in the designer.
			if (!UIUtils.DesignMode)
			{
				ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
				SystemEvents.TimeChanged += this.SystemEvents_TimeChanged;

				Program.Settings.ValueStored += this.Settings_ValueStored;

				IMManager.Instance.IMHistoryDeleted += this.IMManager_IMHistoryDeleted;
				IMManager.Instance.IMChatStateChanged += this.IMManager_IMChatStateChanged;
				IMManager.Instance.IMMessageSent += this.IMManager_IMMessageSent;
				IMManager.Instance.IMMessagesReceived += this.IMManager_IMMessagesReceived;
				IMManager.Instance.LastReadChanged += IMManager_LastReadChanged;

				IMManager.Instance.FileTransferManager.TransferAdded += this.FileTransferManager_TransferAdded;
				IMManager.Instance.FileTransferManager.TransferProgressChanged += this.FileTransferManager_TransferProgressChanged;
				IMManager.Instance.FileTransferManager.TransferCompleted += this.FileTransferManager_TransferCompleted;
				IMManager.Instance.FileTransferManager.TransferDeclined += this.FileTransferManager_TransferDeclined;
				IMManager.Instance.FileTransferManager.TransferError += this.FileTransferManager_TransferError;
				IMManager.Instance.FileTransferManager.TransferCanceled += this.FileTransferManager_TransferCanceled;

				// Registers image lists under string keys; the two mention icons below are
				// recoloured from black to the theme's mention colour.
				ImageProtocol.AddImageList("smile_menuitem", MultiResImageResources.Smile);
				ImageProtocol.AddImageList("reply_menuitem", MultiResImageResources.Threads);
				ImageProtocol.AddImageList("remindme_menuitem", MultiResImageResources.Reminder);
				ImageProtocol.AddImageList("delete_menuitem", MultiResImageResources.Trash);
				ImageProtocol.AddImageList("save_menuitem", MultiResImageResources.Star);
				ImageProtocol.AddImageList("edit_menuitem", MultiResImageResources.Edit);
				ImageProtocol.AddImageList("encrypted_menuitem", MultiResImageResources.Encrypt);
				ImageProtocol.AddImageList("openfile_menuitem", MultiResImageResources.Open);
				ImageProtocol.AddImageList("download_menuitem", MultiResImageResources.Save);
				ImageProtocol.AddImageList("private_channel_mention",
					MultiResImageResources.EncryptSmall.Recolored(Color.Black, theme.ChatMentionForeColor));
				ImageProtocol.AddImageList("public_channel_mention",
					MultiResImageResources.Topic.Recolored(Color.Black, theme.ChatMentionForeColor));

				// Emoji suggestions and their two-character rule come from the user settings.
				this.textMessage.WebBrowser.ColonEmojisEnabled = Program.Settings.UseChatEmojiSuggestions;
				this.emojiPopupHelper.AtLeastTwoCharacters = Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters;
			}

			tokenSource = new CancellationTokenSource();

			// Covers the control until the chat browser starts its first load, when
			// webBrowser_LoadStarted hides it.
			panelOverlay.Visible = true;

			// A sidebar in a dark theme uses the sidebar background; every other case uses the
			// form background.
			var themeBackColor = isSidebar && theme.IsDarkTheme
				? theme.SidebarMaximizedBackgroundStart
				: theme.FormBackground;

			this.BackColor = themeBackColor;

			// Equal minimum and maximum lock the chat view at 100% zoom.
			this.webBrowser.MaxZoom = this.webBrowser.MinZoom = 100;
			// ToArgb returns a signed int, and unchecked keeps its bits. An opaque colour with
			// alpha 0xFF is negative as an int but becomes a uint at or above 0xFF000000 without
			// an overflow exception.
			this.webBrowser.BrowserSettings.BackgroundColor = new CefColor(unchecked((uint)themeBackColor.ToArgb()));
			this.webBrowser.BeforeBrowse += new EventHandler<BrowseEventArgs>(webBrowser_BeforeBrowse);
			this.webBrowser.BeforeContextMenuOpen += new EventHandler<BeforeContextMenuOpenEventArgs>(this.webBrowser_BeforeContextMenuOpen);
			this.webBrowser.ClientSizeChanged += new EventHandler(webBrowser_ClientSizeChanged);
			this.webBrowser.KeyDown += new KeyEventHandler(webBrowser_KeyDown);
			// Function callbacks from the chat page go here; the composer's callbacks have their
			// own handler near the end of the constructor.
			this.webBrowser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);
			this.tableLayoutPanel.BackColor = themeBackColor;

			this.textMessage.WebBrowser.ChangeColorsWhenDark = true;
			this.textMessage.WebBrowser.InsertImagesAsBase64Encoded = false;
			this.textMessage.WebBrowser.DisableEmbedStickers = true;
			this.textMessage.WebBrowser.ColonEmojisEnabled = UIUtils.DesignMode || Program.Settings.UseChatEmojiSuggestions;

			this.stripButton_Attachment.ImageList = MultiResImageResources.Attachment;
			this.stripButton_Mentions.ImageList = MultiResImageResources.Mention;

			// The separator, mention button and attachment button start hidden.
			toolStripSeparator.Visibility = ToolStripItemVisibility.Hidden;
			this.stripButton_Mentions.Visibility = ToolStripItemVisibility.Hidden;
			this.stripButton_Attachment.Visibility = ToolStripItemVisibility.Hidden;

			// Each insert goes to index 0, so the final order is attachment, mentions, separator,
			// then the existing items.
			this.textMessage.Toolbar.Items.Insert(0, toolStripSeparator);
			this.textMessage.Toolbar.Items.Insert(0, this.stripButton_Mentions);
			this.textMessage.Toolbar.Items.Insert(0, this.stripButton_Attachment);
			this.textMessage.ToolbarButtons.Items.Add(this.stripButton_CancelEdit);
			this.textMessage.ToolbarButtons.Items.Add(this.stripButton_Send);

			this.textMessage.stripButton_Emoticons.CustomEmojis.Enabled = true;

			// 48 pixels, scaled for this control's DPI, leave room for the text area; the toolbar
			// height is added on top.
			textMessage.Height = ScaleUtils.Scale(this, 48) + textMessage.Toolbar.Height;
			// Loads an empty composer document once the browser exists; its DOM load then runs the
			// DocumentChange handler below.
			textMessage.WebBrowser.BrowserCreated += delegate (object s, EventArgs e)
			{
				textMessage.LoadDocument(string.Empty, controlMessageEditor.CssAppendType.Composer, true);
			};
			textMessage.WebBrowser.Modified += this.textMessage_TextChanged;
			textMessage.WebBrowser.PreviewKeyDown += (s, e) =>
			{
				// Escape with no modifiers cancels any edit in progress and removes the last-read
				// line from the chat page.
				if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
				{
					this.stripButton_CancelEdit_Click(s, e);
					this.webBrowser.ExecuteJavaScript("removeLastReadLine();");

					return;
				}
				else if (e.Modifiers.HasFlag(Keys.Control) && e.KeyCode == Keys.Up)
				{
					// Ctrl+Up does nothing while no chat contact is set.
					if (this.chatProperties?.Contact is null)
						return;

					// MaxBy picks the outgoing message with the latest Time; with no outgoing
					// messages it yields null, which the next check handles.
					var message = this.messages.Where(m => m.Flags.HasFlag(IMFlags.Outgoing))
						.MaxBy(m => m.Time);

					// Editing starts only if the account reports Edit for that message; with a
					// null Account the comparison with true fails.
					if (message != null && Account?.GetSupportedMessageActions(message).HasFlag(ChatMessageActionType.Edit) == true)
						StartMessageEditing(message);
				}
			};

			textMessage.WebBrowser.DocumentChange += (s, e) =>
			{
				// Ignores about:blank loads, so scripts are only injected into the real composer
				// document.
				if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.DomContentLoaded && e.Frame.Url != "about:blank")
				{
					// Runs in order: inject the composer scripts, mark the composer ready, apply
					// the theme style, register composerHeightChanged, then pass the send-on-Enter
					// setting.
					AddScriptsFile("MailClient.UI.Controls.Chat.ControlChat.ComposerScripts.js", "text_composer", textMessage.WebBrowser);

					textMessageInitialized = true;

					var style = GetComposerThemeStyle();

					UpdateControlStyles(textMessage.WebBrowser, "chat_theme", style);

					textMessage.WebBrowser.RegisterFunctionCallback("composerHeightChanged");
					textMessage.WebBrowser.ExecuteJavaScript($"sendOnEnter = {SendMessageOnEnter.ToJS()};");
				}
			};

			textMessage.WebBrowser.DragDrop += this.controlBody_DragDrop;
			textMessage.WebBrowser.DragEnter += this.controlBody_DragEnter;

			textMessage.WebBrowser.AddMessageReceiveDelegate("FunctionCallback", textMessage_JsFunctionCallback);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Properties and HistoryProvider go through EnsureNotNull; the properties below return
		/// null when no chat is set.
		/// </summary>
		public ChatProperties Properties => chatProperties.EnsureNotNull();

		public IMessageHistoryProvider HistoryProvider => historyProvider.EnsureNotNull();

		public controlMessageEditor TextBox => this.textMessage;

		public IContact Channel => chatProperties?.Contact;

		public ContactIM ContactIM => chatProperties?.ContactIM;

		public string Thread => chatProperties?.Thread;

		/// <summary>
		/// True only when Thread is neither null nor empty.
		/// </summary>
		public bool IsThread => !string.IsNullOrEmpty(this.Thread);

		public IIMAccount Account => chatProperties?.IMAccount;

		/// <summary>
		/// Attachments are turned off while a message is being edited (editingMessageId is set).
		/// </summary>
		public bool SupportsAttachments => Account is not null &&
			Account.Capabilities.HasFlag(IMAccountCapabilities.AttachmentSendingReceiving) &&
			editingMessageId is null;

		/// <summary>
		/// Asks the account whether SendMessage is allowed for the channel info taken from the
		/// current channel.
		/// </summary>
		public bool CanSendMessage => Account is not null &&
			Account.GetSupportedChannelActions((this.Channel as ContactItem).GetChannelInfoOrEmpty(), null).HasFlag(ChatChannelActionType.SendMessage);

		#endregion

		/// <summary>
		/// Runs on the chat browser's first load. It shows a "no messages" placeholder in the
		/// theme's text colour, removes the overlay, hides the composer if no chat is set and
		/// registers the page callbacks.
		/// </summary>
		private void webBrowser_LoadStarted(object sender, LoadStartEventArgs e)
		{
			// The handler removes itself first, so the placeholder page runs only for the first
			// load. A load started by SetDocumentHtml below does not re-enter this method.
			webBrowser.LoadStarted -= new EventHandler<LoadStartEventArgs>(this.webBrowser_LoadStarted);

			var theme = ThemeManager.Instance.GetActiveTheme(this);

			string html = $@"<html>
	<body style=""font-family: Segoe UI, Helvetica, Tahoma; font-size: 12px; text-align: center; margin-top: 10px; color: {theme.FormForeground.ToHtml()}"">
		{Controls_base.NoMessagesToShow}
	</body>
</html>";
			this.webBrowser.SetDocumentHtml(html);

			// Removes the overlay that has covered the control since construction.
			panelOverlay.Visible = false;

			// Without chat properties there is nothing to send to, so the composer stays hidden.
			if (chatProperties == null)
				textMessage.Visible = false;

			RegisterPageFunctions();
		}

		/// <summary>Gives the page shown (the placeholder, then each chat page) the functions it calls back.</summary>
		private void RegisterPageFunctions()
		{
			// The main frame is the target of the two element handlers registered at the end.
			var frame = this.webBrowser.Browser.GetMainFrame();

			// Registers the callback names the page may call: scrolling, thread replies, textarea
			// focus, and hover and leave for reactions, menu tooltips and contacts.
			this.webBrowser.RegisterFunctionCallback("scrollCallback");
			this.webBrowser.RegisterFunctionCallback("sendThreadReply");
			this.webBrowser.RegisterFunctionCallback("textareaFocusChanged");
			this.webBrowser.RegisterFunctionCallback("reactionHover");
			this.webBrowser.RegisterFunctionCallback("reactionLeave");
			this.webBrowser.RegisterFunctionCallback("menuTooltipShow");
			this.webBrowser.RegisterFunctionCallback("menuTooltipHide");
			this.webBrowser.RegisterFunctionCallback("contactHover");
			this.webBrowser.RegisterFunctionCallback("contactLeave");

			// Selecting a message and opening its context menu both go to OnMessageEnter, which
			// receives the listed properties of the element.
			RegisterHandler(OnMessageEnter, frame, "messageSelected",
				"innerHTML", "id", "innerText", "href", "className");
			RegisterHandler(OnMessageEnter, frame, "messageContextMenu",
				"innerHTML", "id", "innerText", "href", "className");
		}
	}
}
