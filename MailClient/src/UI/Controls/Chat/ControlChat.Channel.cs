/*
 * Binds the chat control to one channel at a time. SetChannel always calls CloseChat first, which
 * saves the composer draft, drops per-chat state, cancels the previous CancellationTokenSource and
 * unhooks account events; only then are the new chatProperties and history provider stored and the
 * composer, toolbar, message view and page configured from the account's capabilities. Drafts are
 * kept as local IM messages keyed by the contact's Uin, or "Uin_Thread" inside a thread. Setting
 * changes, account archive and online events, and browser document changes feed back into the
 * shared chatProperties and historyProvider fields, and ReloadChannel re-runs SetChannel with the
 * same pair.
 */
using MailClient.Accounts;
using MailClient.Bookmarks;
using MailClient.Common.FileSearch;
using MailClient.Common.Layout.ControlModel;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Controls.ControlEditor;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Common.UI.UWP;
using MailClient.Contact;
using MailClient.UI.Controls.Chat.ContactApproval;
using MailClient.Dictionaries;
using MailClient.Diff;
using MailClient.Entities;
using MailClient.Extract;
using MailClient.HtmlOperations;
using MailClient.Utils;
using MailClient.Utils.Text;
using MailClient.Utils.Threading;
using static MailClient.Common.UI.InternetProtocol;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using MailClient.Accounts.DocumentManagement.Uploading.Dialogs;
using MailClient.Collections;
using MailClient.Common.FileSystemBrowser;
using MailClient.Common.FileSystemBrowser.Commands;
using MailClient.Common.Themes;
using MailClient.Common.UI.Controls.CefWebBrowserEx.Configuration;
using MailClient.Common.UI.Controls.ControlEditor.Observers.AttachmentUpload;
using MailClient.Common.UI.Controls.ControlToolStrip.Controller;
using MailClient.Common.UI.Controls.ControlToolStrip.Observers;
using MailClient.Common.UI.Controls.Gif;
using MailClient.Common.UI.Controls.Layout;
using MailClient.Common.UI.Themes;
using MailClient.Common.UI.UWP.Controls;
using MailClient.Contact.Vcard.Action;
using MailClient.Core;
using MailClient.Diff.Invocation;
using MailClient.Diff.TwoWaySync;
using MailClient.Extract.Instance;
using MailClient.FileSystems;
using MailClient.FileSystems.Commands;
using MailClient.Filters;
using MailClient.Filters.Dialog;
using MailClient.HtmlOperations.Spellchecking;
using MailClient.IO;
using MailClient.Languages;
using MailClient.Languages.Dictionaries;
using MailClient.Languages.Singularity.Spellchecking;
using MailClient.Managers;
using MailClient.MessageRouting;
using MailClient.Net;
using MailClient.OnlineMeeting;
using MailClient.QuickActions.Logic;
using MailClient.Security;
using MailClient.Server.AppLifetime;
using MailClient.Tools;
using MailClient.IM;
using MailClient.UI.Controls.Attachments;
using MailClient.UI.Controls.ContentLoading;
using MailClient.UI.Controls.Contextual;
using MailClient.UI.Controls.ControlWebContent;
using MailClient.UI.Controls.Emoticons;
using MailClient.UI.Controls.GifPicker;
using MailClient.UI.Controls.ItemList;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Controls.ToolStripButtons.UWP;
using MailClient.Widget;

#nullable enable

namespace MailClient.UI.Controls.Chat;

public partial class ControlChat : UserControl, MailClient.Storage.Views.IUIDispatcher
{
	/// <summary>
	/// Runs for every stored setting but acts on only three keys; any other key returns without
	/// work. Each update is queued through SafeBeginInvoke instead of touching the composer inline.
	/// </summary>
	void Settings_ValueStored(object sender, MailClient.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
	{
		if (e.Key == nameof (MailClient.Settings.Client.Settings.UseChatEmojiSuggestions))
		{
			this.SafeBeginInvoke(() =>
			{
				textMessage.WebBrowser.ColonEmojisEnabled = Program.Settings.UseChatEmojiSuggestions;
			});
		}
		else if (e.Key == nameof (MailClient.Settings.Client.Settings.ChatEmojiSuggestionsRequireTwoCharacters))
		{
			this.SafeBeginInvoke(() =>
			{
				emojiPopupHelper.AtLeastTwoCharacters = Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters;
			});
		}
		else
		{
			if (!(e.Key == nameof (MailClient.Settings.Client.Settings.SendMessageOnEnter)))
			{
				return;
			}
			this.SafeBeginInvoke(() =>
			{
				// Reassigns the page's sendOnEnter variable from SendMessageOnEnter converted by
				// ToJS, so the loaded composer page follows the new setting without being
				// reloaded.
				textMessage.WebBrowser.ExecuteJavaScript($"sendOnEnter = {SendMessageOnEnter.ToJS()};");
			});
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// The spell checker handler is given FindForm(), which only returns a form once the
		// control sits on one, so the handler is built on load and not earlier.
		UpdateSpellChecker();
	}

	/// <summary>
	/// Builds a new handler from the IM spell checker settings on each call. SetChannel calls this
	/// too, so each channel switch gets a fresh handler, and SpellCheckerActive follows that
	/// handler's UseSpellChecker value.
	/// </summary>
	void UpdateSpellChecker()
	{
		SpellCheckerHandler spellCheckerHandler = new SpellCheckerHandler(MailClient.Dictionaries.SpellCheckerSettings.IMSettings, FindForm());
		textMessage.SpellCheckerHandler = spellCheckerHandler;
		textMessage.SpellCheckerActive = spellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
	}

	void GetDefaultContactSuggestions(
		object sender,
		ChatAtMentionPopupWindowHelper.DefaultSuggestionsEventArgs e)
	{
		// With no channel bound, no suggestions are added and e.Suggestions stays as the caller
		// passed it.
		if (chatProperties == null)
		{
			return;
		}

		int maxSuggestions = 10;
		int suggestionCount = 0;
		List<MailClient.Storage.Application.Contact.ContactItem> contactItemList = new List<MailClient.Storage.Application.Contact.ContactItem>(maxSuggestions);
		if (Channel != null)
		{
			foreach (ContactHomepage url in Channel.URIs)
			{
				MailClient.Storage.Application.Contact.ContactItem itemByComponentUid = chatProperties.ContactFolder.ContactItems.FindItemByComponentUid(url.Url);
				if (itemByComponentUid != null)
				{
					contactItemList.Add(itemByComponentUid);
					++suggestionCount;
				}

				// The limit is checked after each URI, so a channel with many members stops at ten
				// and never reaches the folder pass.
				if (suggestionCount >= maxSuggestions)
				{
					break;
				}
			}
		}

		// For accounts with dynamic channels, only channel members are offered by default.
		if (suggestionCount < maxSuggestions && !chatProperties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.DynamicChannels))
		{
			foreach (MailClient.Storage.Application.Contact.ContactItem contactItem in chatProperties.ContactFolder.ContactItems.Where<MailClient.Storage.Application.Contact.ContactItem>(c => c.PrivacyClass.Class != StandardContactClass.ConfidentialClass))
			{
				if (!contactItemList.Contains(contactItem))
				{
					contactItemList.Add(contactItem);
					++suggestionCount;
				}

				if (suggestionCount >= maxSuggestions)
				{
					break;
				}
			}
		}

		// Each contact is paired with an address created from its PrimaryEmailAddress.
		e.Suggestions.AddRange(contactItemList.Select<MailClient.Storage.Application.Contact.ContactItem, MailClient.Storage.Query.TextConversion.ContactWithAddress>(c => new MailClient.Storage.Query.TextConversion.ContactWithAddress(c, MailClient.Mail.MailAddress.Create(c.PrimaryEmailAddress))));
	}

	/// <summary>
	/// Fills the #channel popup with the first ten non-confidential folder contacts whose primary
	/// IM entry is a hash, multi-user or team channel, in folder order.
	/// </summary>
	void GetDefaultChannelSuggestions(
		object sender,
		ChatHashChannelPopupWindowHelper.DefaultSuggestionsEventArgs e)
	{
		if (chatProperties == null)
		{
			return;
		}

		int maxSuggestions = 10;
		int suggestionCount = 0;
		List<MailClient.Storage.Application.Contact.ContactItem> contactItemList = new List<MailClient.Storage.Application.Contact.ContactItem>(maxSuggestions);
		foreach (MailClient.Storage.Application.Contact.ContactItem contactItem in chatProperties.ContactFolder.ContactItems.Where<MailClient.Storage.Application.Contact.ContactItem>(i =>
		{
			if (i.PrivacyClass.Class == StandardContactClass.ConfidentialClass)
			{
				return false;
			}

			// A contact without a PrimaryIM gives null here, which falls to the default branch and
			// is left out.
			switch (i.PrimaryIM?.ContactType)
			{
				case IMContactType.HashChannelType:
				case IMContactType.MultiUserChannelType:
				case IMContactType.TeamChannelType:
					return true;
				default:
					return false;
			}
		}))
		{
			if (!contactItemList.Contains(contactItem))
			{
				contactItemList.Add(contactItem);
				++suggestionCount;
			}

			if (suggestionCount >= maxSuggestions)
			{
				break;
			}
		}

		// Every default channel suggestion gets the highest possible priority, int.MaxValue.
		e.Suggestions.AddRange(contactItemList.Select<MailClient.Storage.Application.Contact.ContactItem, ChatHashChannelPopupWindowHelper.ChannelSuggestion>(c => new ChatHashChannelPopupWindowHelper.ChannelSuggestion(c, c.Caption)
		{
			Priority = int.MaxValue
		}));
	}

	public void SetChannel(ChatProperties properties, IMessageHistoryProvider historyProvider)
	{
		// saveDraft is true, so the old channel's draft is written while chatProperties still
		// points to it. Passing the new provider keeps CloseChat from disposing it when it is the
		// same object, as in ReloadChannel.
		CloseChat(hideMessageComposer: false, cleanHtml: false, saveDraft: true, newHistoryProvider: historyProvider);
		// CloseChat cancelled and disposed the previous source, so every bound channel gets a new
		// one.
		tokenSource = new CancellationTokenSource();
		chatProperties = properties;
		this.historyProvider = historyProvider;
		// These two capability flags switch @mentions and #channel links in the composer on and
		// off.
		bool supportsChannelHashtags = properties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.ChannelHashtags);
		bool supportsChannelAttribution = properties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.ChannelAttribution);
		textMessage.WebBrowser.AtMentionsEnabled = supportsChannelAttribution;
		textMessage.WebBrowser.HashChannelsEnabled = supportsChannelHashtags;
		emojiPopupHelper.Account = properties.IMAccount;
		var instance = MailClient.IM.OnlineStatusLocalizer.Instance;
		var provider = new MailClient.Storage.Query.TextConversion.ChatContactSuggestionProvider(properties.ContactFolder, null, IMContactType.IMChannelType, instance);
		if (properties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.DynamicChannels) && properties.Contact is MailClient.Storage.Application.Contact.ContactItem contact)
		{
			// Only for dynamic-channel accounts is the current channel contact handed to the
			// mention provider.
			provider.Channel = contact;
		}

		atMentionPopupHelper.SuggestionProvider = provider;
		hashChannelPopupHelper.SuggestionProvider = new MailClient.Storage.Query.TextConversion.ChatContactSuggestionProvider(properties.ContactFolder, null, IMContactType.HashChannelType | IMContactType.MultiUserChannelType | IMContactType.TeamChannelType, instance);
		textMessage.stripButton_Emoticons.CustomEmojis.List = Properties.IMAccount.CustomEmoji;
		// RocketChat accounts cap the emoji picker at version 11.0; any other account gets null.
		textMessage.stripButton_Emoticons.MaxEmojiVersion = properties.IMAccount is MailClient.Protocols.RocketChat.RocketChatAccount ? new double?(11.0) : new double?();
		textMessage.Visible = CanSendMessage;
		// Composing-state updates are turned off for Jabber accounts and on for every other
		// account.
		updateComposing = !(properties.IMAccount is MailClient.Protocols.Jabber.JabberAccount);
		UpdateSpellChecker();
		editingMessageId = null;
		dontScroll = false;
		SetVisibility(stripButton_CancelEdit, false);
		// Rebuilds the message view for the new channel; it reads chatProperties, so it must come
		// after the assignment above.
		UpdateFilter(HistoryProvider.OldestMessageDate);
		// Paired with the removals in CloseChat, so each bound channel holds exactly one
		// subscription to these account events.
		Properties.IMAccount.ArchiveMessagesLoaded += IMAccount_ArchiveMessagesLoaded;
		Properties.IMAccount.OnlineChanged += IMAccount_OnlineChanged;
		bool supportsAttachments = SupportsAttachments;
		bool supportsMentions = Properties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.ChannelAttribution) || Properties.IMAccount.Capabilities.HasFlag(MailClient.Accounts.IMAccountCapabilities.ChannelHashtags);
		controlAttachments.Enabled = true;
		stripButton_Attachment.Enabled = true;
		// The separator appears only when the attachment or mention button is shown and the
		// account allows some text formatting.
		SetVisibility(toolStripSeparator, (supportsAttachments | supportsMentions) && Properties.IMAccount.AllowedTextFormatting != MailClient.ChatAllowedTextFormatting.NoFormatting);
		SetVisibility(stripButton_Mentions, supportsMentions);
		SetVisibility(stripButton_Attachment, supportsAttachments);
		UpdateControlsVisibility();
		textMessage.SetAllowedTextFormatting(Properties.IMAccount.AllowedTextFormatting);
		textMessage.WebBrowser.ShortcutsFormattingEnabled = !(Properties.IMAccount.AllowedTextFormatting == MailClient.ChatAllowedTextFormatting.NoFormatting);
		// Pasting into the composer is allowed only when the account supports attachments.
		textMessage.WebBrowser.EnablePaste = supportsAttachments;
		// Passing true loads the new channel's saved draft into the emptied composer.
		ClearTextMessage(true);
		// Calls the page's init with whether this view is a thread, only if the page defines it.
		webBrowser.ExecuteJavaScript($"if (typeof init === 'function') init({IsThread.ToJS()});");
		// A request of the person to add the user, kept by the account on the person's contact, waits in the page for the answer.
		ContactApproval = properties.ContactFolder.ContactItems.FindItemByUniqueId(properties.ContactIM?.Uin)?.Card.GetValue(ContactIMExtensions.ApprovalProperty) is string approval
			? new ContactApprovalRequest((ApprovalType)Enum.Parse(typeof(ApprovalType), approval), properties.ContactIM.Uin, properties.ContactIM.ContactOid) : null;
		// Removing before adding keeps a single OnDocumentChange subscription even though
		// SetChannel runs again on each switch and reload.
		webBrowser.DocumentChange -= OnDocumentChange;
		webBrowser.DocumentChange += OnDocumentChange;
		SetDocumentHtml(false);
		SelectedChannelChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Until the editor is initialized and while it is visible, a LoadEnd handler is registered
	/// that marks it initialized, loads an empty composer document and then the draft. Once
	/// initialized, the document is simply reloaded empty. Before initialization with loadDraft
	/// set, the draft is also loaded right away. The placeholder, height and attachments are reset
	/// in every case.
	/// </summary>
	private void ClearTextMessage(bool loadDraft)
	{
		{
			if (!textMessageInitialized)
			{
				if (textMessage.Visible)
				{
					textMessage.WebBrowser.LoadEnd += (sender, args) =>
					{
						{
							textMessageInitialized = true;
							textMessage.LoadDocument("", controlMessageEditor.CssAppendType.Composer, true);
							if (loadDraft)
							{
								LoadDraftMessage();
							}
						}
					};
				}

				TextMessageText = string.Empty;
			}
		}

		// Team channels use their own placeholder text; every other channel uses the generic one,
		// formatted with the channel name.
		string key = ContactIM?.ContactType == IMContactType.TeamChannelType
			? MailClient.Resources.UI.Chat.TeamChannelMessagePlaceholderText
			: MailClient.Resources.UI.Chat.ChannelMessagePlaceholderText;
		// In a thread the reply placeholder replaces the channel one.
		textMessage.PlaceholderText = IsThread
			? MailClient.Resources.UI.Chat.ReplyMessagePlaceholderText
			: string.Format(key, GetChannelName(Channel, ContactIM));
		if (textMessageInitialized)
		{
			textMessage.LoadDocument(string.Empty, controlMessageEditor.CssAppendType.Composer, true);
		}
		else if (loadDraft)
		{
			LoadDraftMessage();
		}

		SetDefaultTextMessageHeight();
		controlAttachments.ClearAttachments();
	}

	private void SetDefaultTextMessageHeight()
	{
		// The composer height is 48 units scaled for this control by ScaleUtils, plus the
		// toolbar's own height.
		textMessage.Height = ScaleUtils.Scale(this, 48) + textMessage.Toolbar.Height;
	}

	/// <summary>
	/// Looks up the draft under the Uin key, or "Uin_Thread" in a thread, so "abc" with thread "t1"
	/// gives "abc_t1". A found message's HTML replaces the composer content and the caret moves to
	/// the end. Nothing happens when sending is not possible, there is no IM contact or no draft
	/// exists.
	/// </summary>
	private void LoadDraftMessage()
	{
		if (!CanSendMessage || chatProperties?.ContactIM == null)
		{
			return;
		}
		try
		{
			string checksum = chatProperties.ContactIM.Uin;
			if (IsThread)
			{
				checksum = $"{checksum}_{Thread}";
			}

			MailClient.Storage.Application.IM.IMMessage imMessage = FindMessage(checksum, false);
			if (imMessage == null)
			{
				return;
			}

			textMessage.WebBrowser.SetInnerHtml(imMessage.Message);
			textMessage.WebBrowser.SetCaretOnEnd();
		}
		catch (ObjectDisposedException)
		{
		}
	}

	/// <summary>
	/// Tears down the current chat before another is bound or the view closes. SaveDraft runs
	/// before chatProperties is cleared because it needs it. The old history provider is disposed
	/// only if it differs from the new one, and UpdateFilter runs after chatProperties is null, so
	/// it only disposes the old view. Avatar images registered for this chat are removed at the
	/// end.
	/// </summary>
	public void CloseChat(
		bool hideMessageComposer,
		bool cleanHtml,
		bool saveDraft,
		IMessageHistoryProvider? newHistoryProvider = null)
	{
		MailClient.Accounts.IIMAccount imAccount = chatProperties?.IMAccount;
		if (imAccount != null)
		{
			imAccount.ArchiveMessagesLoaded -= IMAccount_ArchiveMessagesLoaded;
			imAccount.OnlineChanged -= IMAccount_OnlineChanged;
			// The passphrase is cleared only for a top-level chat, when the flag is set, the
			// remember policy is Never and the configuration holds a passphrase; the flag is then
			// reset so this happens once.
			if (!IsThread && deletePassphraseOnClose && Program.Settings.ChatEndToEndPassphraseRemember == MailClient.Security.PassphraseStoragePolicy.Never && imAccount.IMConfiguration is MailClient.Accounts.IAccountConfigurationWithPassphrase withPassphrase)
			{
				imAccount.ClearPassphrase();
				withPassphrase.Passphrase = new PassphraseConfiguration();
				deletePassphraseOnClose = false;
			}
		}

		ownChatState = MailClient.IM.ChatStateType.Gone;
		scrolledToEnd = false;
		currentMessageID = 1;
		isFirstMessage = true;
		SelectedMessage = null;
		hoveredReactionMessage = null;
		dontScroll = false;
		canUpdateLastRead = true;
		messages.Clear();
		threadReplies.Clear();
		webBrowser.ExecuteJavaScript("if (typeof init === 'function') init();");
		labelTyping.Text = string.Empty;
		// Stops work started for the closing chat; SetChannel creates the next source.
		tokenSource?.CancelSafelyAndDispose();
		// Resets the count of messages being sent to zero atomically.
		Interlocked.Exchange(ref sendingMessages, 0);
		if (saveDraft)
		{
			SaveDraft();
		}

		if (hideMessageComposer)
		{
			textMessage.Visible = false;
		}

		if (cleanHtml)
		{
			SetDocumentHtml(true);
		}

		// Keeps the provider alive when the same one is rebound, as ReloadChannel does.
		if (newHistoryProvider != historyProvider)
		{
			historyProvider?.Dispose();
		}

		chatProperties = null;
		historyProvider = null;
		UpdateFilter(DateTime.UtcNow);
		// Every avatar image this chat registered is dropped from the image protocol before the
		// list is emptied.
		foreach (string availableAvatar in availableAvatars)
		{
			InternetProtocol.ImageProtocol.RemoveImageIfExists(availableAvatar);
		}

		availableAvatars.Clear();
	}

	/// <summary>
	/// Deletes any stored draft under the Uin or "Uin_Thread" key, then stores the composer text as
	/// a new local message of type Database with that key as its checksum. An empty composer
	/// therefore leaves no draft. Without a channel contact, no new draft is written.
	/// </summary>
	private void SaveDraft()
	{
		if (!CanSendMessage || chatProperties?.ContactIM == null)
		{
			return;
		}
		try
		{
			string checksum = chatProperties.ContactIM.Uin;
			if (IsThread)
			{
				checksum = $"{checksum}_{Thread}";
			}

			MailClient.Storage.Application.IM.IMMessage imMessage = FindMessage(checksum, false);
			if (imMessage != null)
			{
				chatProperties.ChatFolder.ChatMessageItems.Remove(imMessage);
			}

			if (!TextMessageText.IsNullOrEmpty() && chatProperties.Contact != null)
			{
				// The contact's hash code serves as the first message value and is cast to ulong
				// below.
				long contactHashCode = chatProperties.Contact.GetHashCode();
				MailClient.Contact.IContact channel = chatProperties.Contact;
				MailClient.Contact.IContact contact = chatProperties.Contact;
				MailClient.Contact.IMType imType = MailClient.Contact.IMType.MyOwnLocalContactIMType;
				string uin = chatProperties.ContactIM.Uin;
				MailClient.IM.IMFlags imFlags = MailClient.IM.IMFlags.Local;
				DateTime createdUtc = DateTime.UtcNow;
				string thread = Thread ?? string.Empty;

				MailClient.IM.IMMessageComposer entryImMessage = new MailClient.IM.IMMessageComposer((ulong)contactHashCode, channel, contact, imType, uin, imFlags, createdUtc, thread, string.Empty, TextMessageText, MailClient.IM.MessageType.Database, checksum);
				new MailClient.Storage.Application.IM.IMHistory(Properties.IMAccount).AddIMMessage(entryImMessage);
			}
		}
		catch (ObjectDisposedException)
		{
		}
	}

	private void SetVisibility(MailClient.Common.UI.Controls.ControlToolStrip.ToolStripItem item, bool visible)
	{
		// A hidden item uses Never rather than a layout-dependent mode, so it stays hidden
		// whatever the toolbar width.
		item.Visibility = visible ? ToolStripItemVisibility.Always : ToolStripItemVisibility.Never;
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		// With thread replies shown, Delete reaches base handling only when focus is outside the
		// edit control; inside it the method returns false without calling base.
		if (keyData.Compat() == Keys.Delete && Properties.ShowThreadReplies)
		{
			return !focusInEditControl && base.ProcessCmdKey(ref msg, keyData);
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	/// <summary>
	/// After a DPI change both browsers get their theme styles re-applied: the chat page and the
	/// composer.
	/// </summary>
	protected override void OnDpiChangedAfterParent(EventArgs e)
	{
		base.OnDpiChangedAfterParent(e);
		UpdateControlStyles(webBrowser, "theme_related", GetThemeStyle());
		UpdateControlStyles(textMessage.WebBrowser, "chat_theme", GetComposerThemeStyle());
	}

	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout(e);
		// Re-runs the toolbar button layout after each layout pass of this control.
		textMessage.ToolbarButtons.PerformLayout();
	}

	/// <summary>
	/// Returns an empty string if either argument is null; hash channels get a "#" prefix, so a
	/// FileAs of "general" gives "#general".
	/// </summary>
	private string GetChannelName(
		MailClient.Contact.IContact? channel,
		MailClient.Contact.ContactIM? im)
	{
		if (im == null || channel == null)
		{
			return string.Empty;
		}

		return im.ContactType == MailClient.Contact.IMContactType.HashChannelType ? $"#{channel.FileAs}" : channel.FileAs;
	}

	private void stripButton_Attachment_Click(object sender, EventArgs e)
	{
		controlAttachments.ShowAddDialog();
	}

	private void controlAttachments_AttachmentsChanged(object sender, EventArgs e)
	{
		// The attachments panel is visible only while it holds items.
		controlAttachments.Visible = controlAttachments.HasItems;
	}

	/// <summary>
	/// Only stickers are handled here; the image is looked up by its key, and if none is found
	/// nothing is attached.
	/// </summary>
	private void StripButton_Emoticons_ItemSelected(object sender, ItemSelectedEventArgs e)
	{
		if (e.Kind != ItemKind.Sticker)
		{
			return;
		}

		var image = InternetProtocol.ImageProtocol.GetImage(InternetProtocol.ImageProtocol.GetKeyFromUrl(e.ItemText));
		if (image == null)
		{
			return;
		}

		// A sticker is saved as a PNG named after the picture its image: URL names, without the
		// last dot segment. For example, "image:a.b" gives "a.png". When the text is not an
		// absolute URI, a random name is used.
		string fileName = Path.GetRandomFileName();
		Uri itemUri;
		if (Uri.TryCreate(e.ItemText, UriKind.Absolute, out itemUri))
		{
			fileName = InternetProtocol.ImageProtocol.GetKeyFromUrl(e.ItemText);
		}

		// The saved PNG goes to a temporary path and that file is added as an attachment.
		string temporaryFileName = TemporaryFilesManager.GetTemporaryFileName($"{Path.GetFileNameWithoutExtension(fileName)}.png");
		UIUtils.SaveImageToFile(image, temporaryFileName, System.Drawing.Imaging.ImageFormat.Png);
		controlAttachments.AddAttachments(temporaryFileName);
	}

	private void stripButton_Mentions_Click(object sender, EventArgs e)
	{
		// Asks the composer page to start a new mention at the caret.
		textMessage.WebBrowser.ExecuteJavaScript("insertNewMention();");
	}

	/// <summary>
	/// Reacts only for the current channel, and only when this archive batch is empty and no
	/// messages are loaded; then the no-messages notice is shown outside threads and scrolling is
	/// stopped.
	/// </summary>
	private void IMAccount_ArchiveMessagesLoaded(object sender, IMChatArchiveLoadedEventArgs e)
	{
		if (e.Channel.Uin != ContactIM?.Uin || e.Messages.Any() || messages.Any())
		{
			return;
		}
		if (!IsThread)
		{
			ShowErrorMessage(MailClient.Resources.UI.Controls_base.NoMessagesToShow);
		}

		StopScroll(false);
	}

	private void IMAccount_OnlineChanged(object sender, MailClient.Accounts.OnlineStatusEventArgs e)
	{
		// Only a change to online reloads the channel; going offline is ignored.
		if (!e.Online)
		{
			return;
		}
		ReloadChannel();
	}

	/// <summary>
	/// The fields are copied to locals first because SetChannel calls CloseChat, which sets both
	/// fields to null. The provider is reset and passed back unchanged so it is not disposed, and
	/// deletePassphraseOnClose is cleared so the reload's CloseChat keeps the passphrase.
	/// </summary>
	private void ReloadChannel()
	{
		ChatProperties chatProperties1 = chatProperties;
		IMessageHistoryProvider historyProvider1 = historyProvider;
		if (chatProperties1 == null || historyProvider1 == null)
		{
			return;
		}

		historyProvider1.Reset();
		SafeBeginInvokeLocal(() =>
		{
			deletePassphraseOnClose = false;
			SetChannel(chatProperties1, historyProvider1);
		});
	}

	private void OnDocumentLoaded(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
	{
		{
			// Acts only on a navigation-state change of the about:blank frame; the handler then
			// detaches itself, so its setup runs once.
			if (e.ChangeType != CefWebBrowserEx.DocumentChangeType.NavigationStates || e.Frame.Url != "about:blank")
			{
				return;
			}

			webBrowser.DocumentChange -= OnDocumentLoaded;
			SetDocumentHtml(false);
			var frame = webBrowser.Browser.GetMainFrame();
			// Each registered name is a page function the page can call back into this control.
			webBrowser.RegisterFunctionCallback("scrollCallback");
			webBrowser.RegisterFunctionCallback("sendThreadReply");
			webBrowser.RegisterFunctionCallback("textareaFocusChanged");
			webBrowser.RegisterFunctionCallback("reactionHover");
			webBrowser.RegisterFunctionCallback("reactionLeave");
			webBrowser.RegisterFunctionCallback("menuTooltipShow");
			webBrowser.RegisterFunctionCallback("menuTooltipHide");
			webBrowser.RegisterFunctionCallback("contactHover");
			webBrowser.RegisterFunctionCallback("contactLeave");
			// The first string names the page event; the rest are element properties the render
			// process is asked to pass back for it.
			RegisterHandler(OnMessageEnter, frame, "messageSelected", "innerHTML", "id", "innerText", "href", "className");
			RegisterHandler(OnMessageEnter, frame, "messageContextMenu", "innerHTML", "id", "innerText", "href", "className");
		}
	}

	/// <summary>
	/// Acts only on FullBody changes. A pending MessageId is jumped to once and then cleared;
	/// otherwise, with thread replies shown, the selected thread message is opened once. The page
	/// is then scrolled down, the filter rebuilt, any running download interrupted, page state and
	/// buffers reset, scripts injected again, reactions refreshed and stored thread replies added
	/// back.
	/// </summary>
	private async void OnDocumentChange(
		object sender,
		CefWebBrowserEx.DocumentChangeEventArgs e)
	{
		switch (e.ChangeType)
		{
			// Cases are tried in order, so a pending message jump wins over the thread anchor.
			case CefWebBrowserEx.DocumentChangeType.FullBody when this.Properties.MessageId != null:
				JumpToMessage(this.Properties.MessageId, this.Properties.TextToHighlight);
				this.Properties.MessageId = null;
				this.Properties.TextToHighlight = null;
				break;
			case CefWebBrowserEx.DocumentChangeType.FullBody when this.Properties.ShowThreadReplies && this.Properties.ThreadSelectedMessage != null && !this.Properties.ThreadAnchorJumpedTo:
				string uin = this.Properties.ThreadSelectedMessage.AccountUid;
				// A Uid of three "_" parts supplies the account UID from its last part, so "x_y_z"
				// gives "z"; any other shape keeps AccountUid.
				string[] uidParts = this.Properties.ThreadSelectedMessage.Uid.Split("_");
				if (uidParts.Length == 3)
				{
					uin = uidParts[2];
				}

				this.ShowThread(uin, this.Properties.Thread, this.Properties.ThreadSelectedMessage.Uid);
				this.Properties.ThreadAnchorJumpedTo = true;
				break;
		}

		if (e.ChangeType != CefWebBrowserEx.DocumentChangeType.FullBody)
		{
			return;
		}

		this.ScrollToEnd();
		this.UpdateFilter(this.HistoryProvider.OldestMessageDate);
		if (this.HistoryProvider.IsDownloading)
		{
			this.HistoryProvider.Interrupt();
		}

		this.ExecuteJavaScript("disableButtons();");
		this.ExecuteJavaScript("reactionDiv.style.display = \"none\";");
		this.ExecuteJavaScript("reactingToMessage = undefined;");
		// These are awaited so the buffers are reset before the scripts below are injected again.
		await this.AwaitJavaScript("if (typeof threadRepliesMessagesBuffer === 'function') { threadRepliesMessagesBuffer  = undefined; }");
		await this.AwaitJavaScript("if (typeof localMessagesBuffer === 'function')        { localMessagesBuffer         = undefined; }");
		await this.AwaitJavaScript("if (typeof localReactionsBuffer === 'function')       { localReactionsBuffer        = undefined; }");
		await this.AwaitJavaScript("if (typeof downloadedMessagesBuffer === 'function')   { downloadedMessagesBuffer    = undefined; }");
		await this.AwaitJavaScript("if (typeof downloadedReactionBuffer === 'function')   { downloadedReactionBuffer    = undefined; }");
		AddScriptsFile("MailClient.UI.Controls.Chat.ControlChat.Scripts.js", "ChatScripts", this.webBrowser);
		AddScriptsFile("MailClient.UI.Controls.SharedJS.Highlightor.js", "Scripts", this.webBrowser);
		AddScriptsFile("MailClient.UI.Controls.Chat.ControlChat.EmojiScripts.js", "EmojiScripts", this.webBrowser);
		this.UpdateReactions();
		if (!this.Properties.ShowThreadReplies || this.threadReplies.Count <= 0)
		{
			return;
		}

		this.AddThreadReplies(this.threadReplies);
	}

	private void AddThreadReplies(
		IEnumerable<MailClient.IM.IIMMessage> replies,
		bool hideReplies = false)
	{
		// Each reply is added first; the hide and date/avatar steps below run only when thread
		// replies are shown.
		foreach (MailClient.IM.IIMMessage reply in replies)
		{
			AddThreadReply(reply);
		}
		if (!Properties.ShowThreadReplies)
		{
			return;
		}
		if (hideReplies)
		{
			webBrowser.ExecuteJavaScript("hideReplies()");
		}
		UpdateDatesAndAvatars();
	}

	private void AddScripts()
	{
		// The scripts are injected once per chat page. The scroll handler is attached on every
		// call.
		if (!scriptsCreated)
		{
			AddScriptsFile("MailClient.UI.Controls.Chat.ControlChat.Scripts.js", "ChatScripts", webBrowser);
			AddScriptsFile("MailClient.UI.Controls.SharedJS.Highlightor.js", "Scripts", webBrowser);
            scriptsCreated = true;
			RegisterPageFunctions();
		}
		AddScrollHandlerToWebBrowser();
	}

	private static void AddScriptsFile(string path, string name, CefWebBrowserEx browser)
	{
		StringBuilder builder = StringBuilderCache.Acquire();
		// The resource is read from the executing assembly, falling back to the assembly of
		// WebBrowserJsUtils; EnsureNotNull handles the case where neither holds it.
		using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(path) ?? typeof(WebBrowserJsUtils).Assembly.GetManifestResourceStream(path).EnsureNotNull())
		{
			using (StreamReader reader = new StreamReader(resource))
			{
				builder.AppendReaderContent(reader);
				string scriptAndRelease = StringBuilderCache.GetStringAndRelease(builder);
				// The script text is run in the browser under the given name.
				browser.ExecuteJavaScript(scriptAndRelease, name);
			}
		}
	}

	private void RegisterHandler(
		Action<Xilium.CefGlue.CefProcessMessage, Xilium.CefGlue.CefListValue> handler,
		Xilium.CefGlue.CefFrame frame,
		params string[] args)
	{
		// With no arguments nothing is sent to the render process.
		if (!args.Any())
			return;

		// Sends a "RegisterFunctionHandler" message whose arguments are the given strings in
		// order, to the given frame's render process.
		using (var message = Xilium.CefGlue.CefProcessMessage.Create("RegisterFunctionHandler"))
		using (var argList = message.Arguments)
		{
			for (int i = 0; i < args.Length; i++)
			{
				argList.SetString(i, args[i]);
			}

			webBrowser.SendMessageToRenderProcess(message, frame);
		}
	}

	void OnMessageEnter(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
	{
	}

	/// <summary>
	/// Disposes and unhooks the previous view before anything else, so with no channel bound no
	/// view remains. With an IM contact, the query is the thread-reply query in a thread and the
	/// standard query otherwise; without one, every message matches.
	/// </summary>
	private void UpdateFilter(DateTime newerThan)
	{
		if (chatMessagesView != null)
		{
			chatMessagesView.CollectionChanged -= ChatMessagesView_CollectionChanged;
			chatMessagesView.Dispose();
			chatMessagesView = null;
		}

		if (chatProperties == null)
		{
			return;
		}

		MailClient.Storage.Query.QueryCondition queryCondition = new MailClient.Storage.Query.TrueQuery();
		if (ContactIM != null)
		{
			queryCondition = IsThread ? GetThreadRepliesQuery(ContactIM, Thread!) : GetStandardFilterQuery(ContactIM, newerThan);
		}

		MailClient.Storage.Application.Folder folder = Properties.ChatFolder.CreateFilteredFolder(queryCondition, false);
		// The view is created with this control as its UI dispatcher, which the class implements.
		chatMessagesView = folder.CreateChatMessageView(this);
		chatMessagesView.CollectionChanged += ChatMessagesView_CollectionChanged;
	}

	private MailClient.Storage.Query.QueryCondition GetStandardFilterQuery(
		MailClient.Contact.ContactIM im,
		DateTime newerThan)
	{
		// Accepts user messages, public meeting info and media messages, and further requires the
		// contact's user query to match.
		MailClient.Storage.Query.QueryCondition queryCondition = MailClient.Storage.Query.BooleanQuery.MatchAny(new MailClient.Storage.IM.Query.MessageTypeQuery(MailClient.IM.MessageType.UserMessage), new MailClient.Storage.IM.Query.MessageTypeQuery(MailClient.IM.MessageType.PublicMeetingInfo), new MailClient.Storage.IM.Query.MessageTypeQuery(MailClient.IM.MessageType.Media));
		MailClient.Storage.IM.Query.UserQuery userQuery = GetUserQuery(im);
		return MailClient.Storage.Query.BooleanQuery.MatchAll(queryCondition, userQuery);
	}
}
