/*
 * Builds the chat view's HTML and drives the embedded browser page by running JavaScript calls for
 * messages, attachments, per-message menus, thread replies, dates, the last-read line and error
 * text. New messages enter through ShowMessages or AddMessages and are filtered by
 * AddMessagesToControl. AddMessagesToControl skips messages already held in the shared messages
 * list, renders each one through getMessageHtml and pushes the batch with AddMessageHtml. It then
 * refreshes dates, avatars and the read state. Read state is written back to the account after a
 * cancellable two-second delay. Thread replies come from local storage first and from the account
 * only when none are stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using MailClient.Common.Extensions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using static MailClient.Common.UI.Marshalling;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.HtmlOperations;
using MailClient.IM;
using Xilium.CefGlue;
using Xilium.CefGlue.Common.Events;
using Xilium.CefGlue.WindowsForms;
using MailClient.Accounts;
using MailClient.Attachments;
using MailClient.Commands;
using MailClient.ManageAccounts;
using MailClient.Reminders;
using MailClient.Resources.UI;
using MailClient.Security;
using MailClient.Storage.Views;
using MailClient.UI.Filters.Dialog;
using MailClient.UI.Filters.Model;
using MailClient.UI.Filters.Model.Values;
using MailClient.UI.Controls.Chat;
using MailClient.UI.Controls.Toolbar;
using MailClient.Utils;
using MailClient.Utils.Text;
using MailClient.Widget;
using MailClient.Contact.Groups;
using MailClient.Contact.Service.Groups;
using MailClient.Common.Extensions.Collections;
using MailClient.Contact.Private;
using MailClient.Tasks;
using MailClient.Log;
using MailClient.Commands.ViewCommands;
using MailClient.Log.Layout;
using MailClient.Storage.Data;
using MailClient.Storage.Data.Protocol;
using MailClient.Storage.Data.Protocol.IM;
using MailClient.Storage.Data.Schedule;
using MailClient.Storage.Service.Reminders;
using MailClient.Schedule;
using MailClient.Storage.Application.IM;
using MailClient.Commands.AppCommands;
using MailClient.Mail;
using MailClient.Interop;
using UIAvatar = MailClient.UI.Avatar;

namespace MailClient.UI.Controls.Chat
{
	public partial class ControlChat : UserControl, IUIDispatcher
	{
		private string GetAttachmentHtml(IAttachment attachment)
		{
			// A null or extension-less file name gives an empty extension, so every such file
			// shares the icon key "atticon_".
			var ext = Path.GetExtension(attachment.Filename);
			// The key is per extension, so "report.pdf" and "notes.pdf" both map to "atticon_pdf"
			// and the shell icon is fetched only once.
			var iconKey = "atticon_" + ext?.TrimStart('.');
			if (!InternetProtocol.ImageProtocol.ContainsKey(iconKey, false))
			{
				var icon = IconReader.GetFileIcon(attachment.Filename, IconReader.IconSize.Large, false);
				InternetProtocol.ImageProtocol.AddImage(iconKey, icon);
			}

			// The mapping result is not checked, so an unknown extension passes whatever mimeType
			// holds to the name lookup.
			FileExtensionContentTypeMap.TryMapFileNameToContentType(attachment.Filename, out var mimeType);
			var name = ContentTypeNameMap.MapContentTypeToName(mimeType);

			var theme = ThemeManager.Instance.GetActiveTheme(this);
			// The icon URL asks for the avatar size scaled to this control's DPI, so icons line up
			// with avatars.
			var size = ScaleUtils.Scale(this, new Size(AVATAR_SIZE, AVATAR_SIZE));
			var iconUrl = InternetProtocol.ImageProtocol.GetImageUrl(iconKey, size, false);
			var openClass = theme.IsDarkTheme ? "openfile_menuitem_inverted" : "openfile_menuitem";
			var downloadClass = theme.IsDarkTheme ? "download_menuitem_inverted" : "download_menuitem";
			return $@"<span class=""att_item"">
	<img src=""{iconUrl}"" class=""image_mimetype"">
	<div>
		<div>
			<a href=""openfile://{attachment.Oid}"">
				{System.Net.WebUtility.HtmlEncode(attachment.Filename)}
			</a>
		</div>
		<div>{name}</div>
	</div>
	<div class=""att_menu"">
		<a class=""tooltip"" href=""openfile://{attachment.Oid}"" onmouseover=""onMenuTooltipShow(this, '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(Resources.UI.Chat.OpenChatMessageAttachment)}')"" onmouseleave=""onMenuTooltipHide(this)"">
			<img class=""message_menuicon {openClass}"">
		</a>
		<a class=""tooltip"" href=""downloadfile://{attachment.Oid}"" onmouseover=""onMenuTooltipShow(this, '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(Resources.UI.Chat.DownloadChatMessageAttachment)}')"" onmouseleave=""onMenuTooltipHide(this)"">
			<img class=""message_menuicon {downloadClass}"">
		</a>
	</div>
</span>";
		}

		private string GetShortDate(DateTime time)
		{
			// Both checks compare calendar dates against the local clock, so a message from 23:59
			// yesterday reads as yesterday even a minute later.
			if (time.Date == DateTime.Now.Date)
			{
				return Resources.UI.Controls_base.Today2;
			}
			else if (time.Date == DateTime.Now.Date.AddDays(-1))
			{
				return Resources.UI.Controls_base.Yesterday2;
			}

			// For older dates the weekday name is used. Only its first character is uppercased, so
			// a name such as "monday" becomes "Monday".
			var weekDay = DateTimeUtils.DateTimeToWeekDay(time, true);
			if (!weekDay.IsNullOrEmpty())
			{
				// Just in case if it started in lower case in some languages. 
				return weekDay[0].ToString().ToUpper() + weekDay.Substring(1);
			}
			// This is reached only when the weekday text is null or empty, and that value is
			// returned unchanged.
			return weekDay;
		}

		private string GetMessageMenuHtml(string id, bool isThreadReply, bool isThreadBroadcast)
		{
			var theme = ThemeManager.Instance.GetActiveTheme(this);
			var invert = theme.IsDarkTheme;
			string deleteItem = string.Empty;
			string replyItem = string.Empty;
			string remindItem = string.Empty;
			string reactionItem = string.Empty;
			string saveItem = string.Empty;
			string editItem = string.Empty;
			// The local GetMenuItem sets this flag, so it becomes true as soon as any item is
			// built and decides whether a menu span is returned at all.
			bool hasMenu = false;

			string GetMenuItem(string className, string uri, string tooltip)
			{
				// In a dark theme every icon class gets the "_inverted" suffix, for example
				// "delete_menuitem" becomes "delete_menuitem_inverted".
				className = invert ? className + "_inverted" : className;
				hasMenu = true;
				return $@"<a class=""tooltip"" href=""{uri}"" onmouseover=""onMenuTooltipShow(this, '{tooltip}')"" onmouseleave=""onMenuTooltipHide(this)"">
								<img class=""message_menuicon {className}"">
							</a>";
			}

			var account = Properties.IMAccount;
			var message = FindMessage(id);
			// Each item except reply is gated by the action flags the history provider reports for
			// this message. FindMessage may return null, and the reply URI tolerates that through
			// null-conditional access.
			var actions = HistoryProvider.GetSupportedMessageActions(message);

			if (actions.HasFlag(ChatMessageActionType.Delete))
			{
				deleteItem = GetMenuItem("delete_menuitem", $"delete://host?messageid={id}", Resources.UI.Chat.MessageDeleteTooltip);
			}
			// This parses as (CanReplyToMessage and not a thread reply) or (a thread broadcast
			// shown outside a thread view).
			if (Properties.CanReplyToMessage && !isThreadReply || isThreadBroadcast && !IsThread)
			{
				replyItem = GetMenuItem("reply_menuitem", $"openthread://host?threadid={id}&userid={message?.Channel?.InstantMessengers.FirstOrDefault()?.Uin}", Resources.UI.Chat.OpenThreadTooltip);
			}
			if (actions.HasFlag(ChatMessageActionType.Remind))
			{
				remindItem = GetMenuItem("remindme_menuitem", $"remind://{id}", Resources.UI.Chat.RemindMeTooltip);
			}
			if (actions.HasFlag(ChatMessageActionType.AddReaction))
			{
				reactionItem = GetMenuItem("smile_menuitem", $"reactionform://host?messageid={id}", Resources.UI.Chat.AddReactionTooltip);
			}
			// Editing also needs CanSendMessage, so a chat that cannot send hides the edit item
			// even when the provider allows it.
			if (actions.HasFlag(ChatMessageActionType.Edit) && CanSendMessage)
			{
				editItem = GetMenuItem("edit_menuitem", $"editmessage://host?messageid={id}", Resources.UI.Chat.EditMessageTooltip);
			}
			if (actions.HasFlag(ChatMessageActionType.Save))
			{
				saveItem = GetMenuItem("save_menuitem", $"savemessage://host?messageid={id}", Resources.UI.Chat.SaveMessageTooltip);
			}
			// The display order (reaction, reply, save, remind, edit, delete) is fixed here and
			// does not follow the order in which the items were built.
			return !hasMenu
				? string.Empty
				: $@"<span class=""message_menu"">
						{reactionItem}
						{replyItem}
						{saveItem}
						{remindItem}
						{editItem}
						{deleteItem}
					</span>";
		}

		private void AddOrUpdateAvatar(UIAvatar? avatar, string key)
		{
			// A null avatar leaves any image already registered under key in place.
			if (avatar == null)
			{
				return;
			}

			using (var image = avatar.GetImage(new Size(AVATAR_SIZE, AVATAR_SIZE)))
			{
				// The avatar is redrawn through AvatarPaintUtils into a fixed AVATAR_SIZE square.
				// This bitmap is not disposed here; it is handed to the image protocol under key,
				// replacing any earlier image.
				var destBitmap = new Bitmap(AVATAR_SIZE, AVATAR_SIZE);
				using (var graphics = Graphics.FromImage(destBitmap))
				{
					AvatarPaintUtils.DrawAvatar(graphics, image, new Rectangle(0, 0, AVATAR_SIZE, AVATAR_SIZE));
					InternetProtocol.ImageProtocol.AddOrReplaceImage(key, destBitmap);
				}
			}
		}

		private string GetMessageContentHtml(string content)
		{
			// Emoticons, links, e-mail addresses and line endings are each handled by their own
			// nested filter in the order listed.
			return NestedFilter.FilterToHtml(
				content,
				new Emoticons.Emoticons.EmoticonsNestedFilter(this),
				NestedFilter.HtmlLinksNestedFilter,
				NestedFilter.EmailsNestedFilter,
				NestedFilter.LineEndingsNestedFilter
			);
		}

		private void AddMessagesToControl(IIMMessage[] msgs, bool isThreadMessage = false, bool isMention = false)
		{
			// Exclude reply messages as well (replies to thread messages).
			msgs = msgs.Where(m => !m.Flags.HasFlag(IMFlags.Reply) || m.ThreadInfo?.ReplyCount > 0).ToArray();
			if (!msgs.Any())
			{
				return;
			}

			var sb = new StringBuilder();
			var latest = msgs.Max(m => m.Time);
			// With no messages shown yet, MaxValue makes any batch count as older than the current
			// content.
			var currentLatest = messages.Any() ? messages.Max(m => m.Time) : DateTime.MaxValue;
			// The predicate does not use m, so for a non-empty batch this is true exactly when the
			// batch's newest time is before the newest shown message and the batch is not a
			// mention. The result is passed to AddMessageHtml as prependBefore.
			var isMessage = !isMention && msgs.All(m => latest < currentLatest);
			var addedMessagesCount = 0;
			if (isMessage)
			{
				isFirstMessage = true;
			}
			// Only the first message of the batch is checked for the phone-call type.
			if (msgs[0].MessageType == MessageType.PhoneCall)
			{
				isFirstMessage = true;
			}
			var previousDontScroll = dontScroll;
			// Scroll keeping is only adjusted when the provider has no later messages. A batch
			// marked as first turns keepScroll off so the page can scroll to it.
			if (!HistoryProvider.HasLaterMessages)
			{
				StopScroll(!isFirstMessage);
				webBrowser.ExecuteJavaScript("keepScroll = " + JsUtils.ToJS(dontScroll) + ";");
			}
			foreach (var msg in msgs)
			{
				// Messages with a null UniqueId are never treated as duplicates and are always
				// added.
				if (msg.UniqueId == null || !messages.Any(m => m.UniqueId == msg.UniqueId))
				{
					sb.Append(getMessageHtml(msg, true));
					messages.Add(msg);
					addedMessagesCount++;
				}
			}
			// Every message was a duplicate, so no message HTML is sent to the page and dates, avatars and
			// the read marker stay as they are.
			if (addedMessagesCount == 0)
			{
				// The scroll flag is restored to its value from before this call, both here and
				// after a successful add.
				if (!HistoryProvider.HasLaterMessages)
				{
					StopScroll(previousDontScroll);
					webBrowser.ExecuteJavaScript("keepScroll = " + JsUtils.ToJS(dontScroll) + ";");
				}
				return;
			}
			// Whether every message in the batch is outgoing is passed to the page as its own
			// argument.
			var isOnlyOutgoingMessages = msgs.All(m => m.Flags.HasFlag(IMFlags.Outgoing));

			AddMessageHtml(sb.ToString(), isMessage, isThreadMessage, isOnlyOutgoingMessages);

			if (!HistoryProvider.HasLaterMessages)
			{
				StopScroll(previousDontScroll);
				webBrowser.ExecuteJavaScript("keepScroll = " + JsUtils.ToJS(dontScroll) + ";");
			}
			// These three steps run only after new HTML was sent, because they work on the message
			// elements on the page.
			UpdateDatesAndAvatars();
			UpdateLastReadValue();
			UpdateLastReadLineVisibility();
		}

		private void UpdateLastReadValue()
		{
			// Read state is only written when the chat properties allow it and a contact IM
			// exists.
			if (Properties.UpdateLastRead && messages.Count > 0)
			{
				if (ContactIM is { } im)
				{
					if (messages.MaxBy(m => m.Time) is { } lastRead)
					{
						// Nothing is scheduled when the newest message is already the last read
						// one and the unread count is zero.
						if (im.LastRead != lastRead.UniqueId || im.UnreadCount != 0)
						{
							// A pending mark is cancelled first, so only the newest batch is
							// marked after the page stays in view for two seconds.
							CancelLastMessageUpdate();
							markLastMessageCancellationTokenSource = new CancellationTokenSource();
							lastMessageTask = Task.Run(async () =>
							{
								// We want to wait a little bit and check after the delay if the messages are still in the view. If the user only scrolled past the
								// messages than these won't be marked as read. the messages should be only marked as read if they are read for at least 2 seconds.
								await Task.Delay(2000, markLastMessageCancellationTokenSource.Token);
								if (markLastMessageCancellationTokenSource?.IsCancellationRequested == false)
								{
									// A null UniqueId is sent as an empty string. The thread id is
									// passed so thread views record their own position.
									Properties.IMAccount.SetLastRead(im, lastRead.UniqueId ?? string.Empty, Thread);
									markLastMessageCancellationTokenSource?.Dispose();
									markLastMessageCancellationTokenSource = null;
								}
							}, markLastMessageCancellationTokenSource.Token).ContinueWith((t) =>
							{
								// The task field is cleared only after a normal completion. A
								// cancelled delay leaves the field to CancelLastMessageUpdate.
								lastMessageTask = null;
							}, TaskContinuationOptions.OnlyOnRanToCompletion);
						}
					}
				}
			}
		}

		/// <summary>
		/// Cancels and disposes the pending last-read token source so its delayed task stops before
		/// it marks anything.
		/// </summary>
		private void CancelLastMessageUpdate()
		{
			if (markLastMessageCancellationTokenSource != null)
			{
				markLastMessageCancellationTokenSource.Cancel();
				if (lastMessageTask != null)
				{
					lastMessageTask = null;
				}
				markLastMessageCancellationTokenSource.Dispose();
			}
		}

		private void AddMessageHtml(string html, bool prependBefore = false, bool isThreadMessage = false, bool onlyOutgoingMessages = false)
		{
			if (!isThreadMessage)
			{
				// A non-thread batch hides the error banner, since real messages now replace it.
				// The hide takes effect after a 50 ms timeout on the page.
				DisableHtmlElement(errorOccurredClass);
			}

			// The HTML and highlight text are JavaScript-encoded for single-quoted literals. The
			// current scrolledToEnd state and the thread class name go in as well. updateLoadMore
			// then shows or hides the load-more control based on HasOlderMessages.
			var cmd = $"addMessageHtml('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(html)}', {JsUtils.ToJS(prependBefore)}, {JsUtils.ToJS(isThreadMessage)}, {JsUtils.ToJS(scrolledToEnd)}, '{threadMessageClass}', {JsUtils.ToJS(onlyOutgoingMessages)}, '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(Properties.HighlightText ?? string.Empty)}');" +
				$" updateLoadMore({JsUtils.ToJS(HistoryProvider.HasOlderMessages)});";

			webBrowser.ExecuteJavaScript(cmd);
		}

		private void AddMessages(IIMMessage[] msgs)
		{
			// Messages are rendered only once the browser exists. The filter date below is updated
			// regardless.
			if (webBrowser.Browser is { })
			{
				AddMessagesToControl(msgs);
			}
			if (messages.Count > 0)
			{
				// The filter is pointed at the oldest date the history provider has loaded.
				UpdateFilter(HistoryProvider.OldestMessageDate);
			}
		}

		private async Task<ChatPage> GetThreadReplies(IContact channel, string? thread)
		{
			try
			{
				// Messages from the local store win. The account is asked only when the store has
				// none, using the shared token source so the request stops when loading is
				// cancelled.
				var im = channel.PrimaryIM.EnsureNotNull();
				var dbMessages = IMManager.Instance.GetThreadReplies(Properties.IMAccount, im, thread!, true);
				if (dbMessages.Any())
				{
					return new ChatPage(dbMessages, null, false, null, null);
				}

				return await Properties.IMAccount.GetThreadReplies(im.Uin!, thread, null, tokenSource!.Token);
			}
			catch (OperationCanceledException)
			{
				// A cancelled load yields an empty page. Any other failure yields the failed page,
				// so callers always get a page object.
				return ChatPage.Empty;
			}
			catch (Exception)
			{
				return ChatPage.Failed;
			}
		}

		private async Task<List<IIMMessage>> GetThreadRepliesForMessages(IEnumerable<IIMMessage> messages)
		{
			var replies = new List<IIMMessage>();
			// When thread replies are switched off, no requests are made and an empty list comes
			// back.
			if (!Properties.ShowThreadReplies)
			{
				return replies;
			}
			// Threads are fetched one after another, and replies are appended in message order.
			foreach (var m in messages.Where(m => m.Thread != null))
			{
				var page = await GetThreadReplies(m.Channel!, m.Thread);
				replies.AddRange(page.Messages);
			}
			return replies;
		}

		private bool IsMyMessageWithReactions(IIMMessage message)
		{
			// A reaction counts only when it comes from someone other than the account user. With
			// no account, every reaction with a non-null user counts.
			return message.Flags.HasFlag(IMFlags.Outgoing) && message.Reactions.Any(r => r.UserUin != Account?.UserUin);
		}

		private bool HasMentionMe(IIMMessage message)
		{
			// A mention is detected by a text match on the contact attribute. For user "42" the
			// message must contain contact="42".
			return Account?.UserUin?.IsNullOrEmpty() == false && message.Message.Contains($"contact=\"{Account.UserUin}\"");
		}

		private bool IsMyThreadConversation(IIMMessage message)
		{
			return message.ThreadInfo?.Subscription == ChatNotificationsType.All;
		}

		private void AddThreadReply(IIMMessage message)
		{
			// This runs on the UI thread through SafeBeginInvokeLocal. It takes the control as a
			// parameter instead of capturing it.
			static void AddReply(ControlChat self, IIMMessage message)
			{
				// A reply already shown is ignored, so a duplicate event cannot insert it twice.
				if (self.threadReplies.Any(m => m.UniqueId == message.UniqueId))
				{
					return;
				}
				// A reply is shown only when its parent message, whose UniqueId equals the reply's
				// Thread, is loaded. It goes into that parent's "replies_<thread>" container.
				if (self.messages.Any(m => m.UniqueId == message.Thread))
				{
					self.threadReplies.Add(message);
					var html = self.getMessageHtml(message, true);
					var containerId = "replies_" + message.Thread;
					self.webBrowser.ExecuteJavaScript($"addThreadReply('{containerId}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(html)}')");
				}
			}

			SafeBeginInvokeLocal(new Action(() => AddReply(this, message)));
		}

		private void IMManager_IMMessageSent(object sender, IMMessageEventArgs e)
		{
			// Events that arrive before the chat properties are set are dropped.
			if (chatProperties == null)
			{
				return;
			}

			var thread = Thread ?? string.Empty;

			// Phone calls are skipped. Other messages appear only if they belong to this channel
			// and thread, with a null thread treated as an empty one so the main chat matches
			// messages that have no thread.
			if (!e.Message.MessageType.HasFlag(MessageType.PhoneCall))
			{
				if (Channel?.ComponentUid == e.Message.Channel?.ComponentUid
					&& thread == (e.Message.Thread ?? string.Empty))
				{
					ShowMessage(e.Message);
				}
			}
		}

		private void UpdateLastReadLineVisibility()
		{
			if (canUpdateLastRead)
			{
				canUpdateLastRead = false;
			}

			// The page gets the element id of the last-read message, for example "msg_abc" for
			// LastRead "abc", along with the localized separator text.
			var id = $"msg_{ContactIM?.LastRead}";
			webBrowser.ExecuteJavaScript($"updateLastReadLineVisibility('{id}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(Resources.UI.Chat.NewMessagesLineSeparatorText)}')");
		}

		private void IMManager_LastReadChanged(object sender, MailClient.Contact.ContactIM contact)
		{
			// Only changes for this chat's contact IM, matched by Uin, are handled.
			if (ContactIM?.Uin == contact.Uin)
			{
				UpdateLastReadLine(ContactIM);
			}
		}

		private void UpdateLastReadLine(MailClient.Contact.ContactIM? contact)
		{
			var lastRead = contact?.LastRead;
			// Thread views do not show the last-read line.
			if (lastRead != null && !IsThread)
			{
				if (messages.Any(m => m.UniqueId == lastRead))
				{
					// If the newest incoming message is not the recorded last-read one, read state
					// is scheduled again and the line is moved.
					var msg = messages.Where(m => m.Flags.HasFlag(IMFlags.Incoming)).MaxBy(m => m.Time);
					if (msg?.UniqueId != lastRead)
					{
						UpdateLastReadValue();
						UpdateLastReadLineVisibility();
					}
				}
			}
		}

		private void Send()
		{
			// Sends the editor's text to the current channel and thread. Channel must not be null
			// here.
			Send(TextMessageText, Channel!, Thread);
		}

		private async Task<bool> SendFilesAsync(List<(Stream, string)> files, MailClient.Contact.ContactIM im, string? thread, string? text)
		{
			bool success = false;
			try
			{
				await Properties.IMAccount!.SendFiles(im, thread, files, text);
				success = true;
			}
			catch (IOException ex)
			{
				// I/O errors are shown to the user. Every other exception is swallowed, and the
				// method simply returns false.
				MailClient.Common.UI.MessageBox.Show(ParentForm, ex.Message, Resources.UI.Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception)
			{
			}
			// just in case
			foreach (var file in files)
			{
				file.Item1.Dispose();
			}

			return success;
		}

		private async Task SetSendingMessage()
		{
			// The "sending" text appears only if a send is still pending after one second, so
			// quick sends never show it.
			await Task.Delay(1000);
			if (sendingMessages > 0)
			{
				controlTyping.ClearTyping();
				labelTyping.Text = Resources.UI.Chat.MessageIsSending;
			}
		}

		private void OnSendMessageCompleted(CompletionEventArgs e)
		{
			// The counter never drops below zero. The label is cleared on the UI thread once no
			// sends remain.
			if (sendingMessages > 0)
			{
				Interlocked.Decrement(ref sendingMessages);
			}
			if (sendingMessages == 0)
			{
				this.SafeBeginInvoke(() => labelTyping.Text = "");
			}
		}

		public void ShowMessage(IIMMessage msg)
		{
			ShowMessages(new[] { msg });
		}

		public void ShowMessages(IEnumerable<IIMMessage> msgs)
		{
			var imMessages = new List<IIMMessage>();
			foreach (var msg in msgs)
			{
				// Messages with neither text nor attachments are dropped before rendering.
				if (string.IsNullOrEmpty(msg.Message) == false || msg.HasAttachments)
				{
					imMessages.Add(msg);
				}
			}

			if (imMessages.Any())
			{
				AddMessages(imMessages.ToArray());
			}
			else
			{
				// The "no messages" error is shown only in a non-thread chat that has nothing
				// displayed yet.
				if (messages.Any() == false && imMessages.Any() == false && IsThread == false)
				{
					ShowErrorMessage(Resources.UI.Controls_base.NoMessagesToShow);
				}
			}
		}

		public void ActivateTextMessageControl()
		{
			// A missing channel or a receive-only channel disables the editor.
			if (Channel == null || Channel.PrivacyClass.Class == StandardContactClass.ReceiveOnly)
			{
				textMessage.Enabled = false;
			}
			else
			{
				if (!textMessage.Enabled)
				{
					// A disabled editor cannot take focus, so focus is deferred through this flag
					// until it is enabled.
					shouldActivateTextBox = true;
				}
				else
				{
					ActiveControl = textMessage.WebBrowser;
				}
			}
		}

		private void UpdateDatesAndAvatars()
		{
			webBrowser.ExecuteJavaScript("updateDates()");
			if (Channel != null && !Properties.ShowChannelLink)
			{
				// Avatars are hidden for channel chats unless the channel link is shown.
				webBrowser.ExecuteJavaScript("hideAvatars()");
			}
		}

		private void StopScroll(bool dontScroll)
		{
			this.dontScroll = dontScroll;
		}

		public void RefreshDatesOnTimeZoneChange()
		{
			// Asks the page for its stored timestamps and rebuilds the shown times and dates in
			// the new local zone.
			webBrowser.EvaluateJavaScript("getDates()", message =>
			{
				using (var argList = message.Arguments)
				{
					if (argList.Count == 0)
					{
						return;
					}
					using (var entries = argList.GetList(0))
					{
						if (entries == null)
						{
							return;
						}

						var times = new DateTime[entries.Count];
						for (int i = 0; i < entries.Count; ++i)
						{
							// RoundtripKind keeps the zone from the string, so a value ending in
							// "Z" parses as UTC and ToLocalTime converts it correctly. Entries
							// that fail to parse stay default and are skipped below.
							if (DateTime.TryParse(entries.GetString(i) ?? string.Empty, null, System.Globalization.DateTimeStyles.RoundtripKind, out var t))
							{
								times[i] = t;
							}
						}

						var sb = MailClient.Utils.Text.StringBuilderCache.Acquire(16);
						sb.Append("updateTimeSpans([");
						for (int i = 0; i < entries.Count; ++i)
						{
							if (times[i] != default)
							{
								if (i > 0)
								{
									sb.Append(", ");
								}
								// Each entry becomes a JSON-like object with the short time and
								// the short date, both in local time.
								sb.AppendFormat("{{ \"time\": \"{0}\", \"date\": \"{1}\" }}",
									GetShortTime(times[i].ToLocalTime()),
									DateTimeUtils.ToShortDateString(times[i].ToLocalTime()));
							}
						}
						sb.Append("])");

						var js = MailClient.Utils.Text.StringBuilderCache.GetStringAndRelease(sb);
						webBrowser.ExecuteJavaScript(js);
					}
				}
			});
		}

		private void ShowErrorMessage(string message)
		{
			webBrowser.ExecuteJavaScript($"setErrorMessage('{errorOccurredClass}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(message)}')");
		}

		private void HideErrorMessage()
		{
			DisableHtmlElement(errorOccurredClass);
		}

		private void EnableHtmlElement(string id)
		{
			// Unlike DisableHtmlElement, this change is applied at once with no timeout.
			string cmd = "document.getElementById('" + id + "').className = 'visible'";
			webBrowser.ExecuteJavaScript(cmd);
		}

		private void DisableHtmlElement(string id)
		{
			// The 50 ms timeout delays hiding, so it runs after anything the page does straight
			// after this call.
			string cmd = "setTimeout(() => { document.getElementById('" + id + "').className = 'hidden'; }, 50)";
			webBrowser.ExecuteJavaScript(cmd);
		}

		private void RemoveHtmlElementById(string id)
		{
			// The element is removed only if it exists, so a missing id does nothing.
			string cmd = "var elToRemove = document.getElementById('" + id + "'); if (elToRemove) elToRemove.remove()";
			webBrowser.ExecuteJavaScript(cmd);
		}
	}
}
