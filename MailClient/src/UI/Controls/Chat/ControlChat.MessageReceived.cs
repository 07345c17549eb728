/*
 * Reacts to events from the chat view and the user. It takes in incoming IM messages, loads the
 * first page of history once the embedded browser has loaded, toggles a message's saved state,
 * sends text or attachments, handles Enter in the message editor and dispatches clicked links.
 * Incoming messages are filtered against the current channel, thread and mention settings before
 * `AddMessagesToControl2` or `AddThreadReplies` shows them. History loading runs after the
 * browser's `EndLoading` event, checks `tokenSource` after each await, and finally sets
 * `loadingFinished`. Sending relies on `controlAttachments`, `editingMessageId` and the
 * `sendingMessages` counter, which other members of the class share.
 */
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.Web;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Attachments;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Contact;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Protocols.Slack;
using MailClient.Resources;
using MailClient.Storage;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Views;
using MailClient.Utils;
using MailClient.UI.Controls.Chat.Collect.Supplement;
using MailClient.UI.Controls.Chat.ContactApproval;
using MailClient.UI.Events;
using Bitmap = System.Drawing.Bitmap;
using DataObject = System.Windows.Forms.DataObject;
using Rectangle = System.Drawing.Rectangle;

namespace MailClient.UI.Controls.Chat;

public partial class ControlChat : UserControl, IUIDispatcher
{

    /// <summary>
    /// Sorts an incoming batch into messages this view should show. Thread replies go under their
    /// parents, channel messages are collected, and the user's own reacted-to or mentioning
    /// messages are added when `ShowMyMentions` is on. Nothing happens until `chatProperties` is
    /// set.
    /// </summary>
    private async void MessageReceived(ItemWithAccountEventArgs<IIMMessage> e)
    {
        if (this.chatProperties == null)
            return;

        var newMessages = new List<IIMMessage>();
        
        // Store any thread reply loading tasks to await them later
        var threadReplyTasks = new List<Task<ChatPage>>(e.Items.Count);
        // Becomes true only when a reply was attached to a parent. `UpdateDatesAndAvatars` then
        // runs only if the batch also produced new rows.
        var doUpdate = false;

        foreach (var message in e.Items)
        {
            // A null `Thread` counts as the main view. With `Thread` empty, a plain message whose
            // `Thread` is "" counts as normal, while a reply with `Thread` "abc" does not.
            var thread = Thread ?? string.Empty;
            var isNormalMessage = !message.MessageType.HasFlag(MessageType.ServerMessage) && thread == message.Thread;
            var isServerMessage = message.MessageType.HasFlag(MessageType.ServerMessage) && thread == string.Empty;
            // When `ShowThreadReplies` is on, replies and thread-added messages take the first
            // branch only and never reach the channel branch.
            var isNewThreadReply = (message.MessageType.HasFlag(MessageType.ThreadReply) || message.MessageType.HasFlag(MessageType.ThreadAdded)) && this.Properties.ShowThreadReplies;
            var isThreadAdded = message.MessageType.HasFlag(MessageType.ThreadAdded);

            if (isNewThreadReply)
            {
                if (!message.Thread.IsNullOrEmpty())
                {
                    // In the main view a reply is attached under its parent instead of becoming a
                    // new row. A thread view (`IsThread`) ignores it here.
                    if (message.MessageType.HasFlag(MessageType.ThreadReply) && !IsThread)
                    {
                        doUpdate = true;

                        // Forces `dontScroll` on while the reply is inserted so the view does not
                        // jump, then restores the previous value.
                        var dontScroll = this.dontScroll;
                        this.dontScroll = true;
                        this.AddThreadReplies(new[] { message }, false);
                        this.dontScroll = dontScroll;
                    }
                }
            }
            else if (this.Channel != null)
            {
                // Check if the message is in the current channel
                if (message.Channel?.ComponentUid == this.Channel.ComponentUid
                    && (isNormalMessage || isServerMessage || isNewThreadReply || isThreadAdded))
                {
                    // A thread view accepts only messages of its own thread. The main view accepts
                    // every qualifying message of the channel.
                    if (!this.IsThread || thread == message.Thread)
                    {
                        newMessages.Add(message);
                    }
                }
            }
            
            // For a server message that belongs to a thread, a fetch of that thread's replies
            // starts now. The fetches are collected and awaited after the new rows are added, so
            // they run side by side.
            if (this.Properties.ShowThreadReplies && !message.Thread.IsNullOrEmpty() && message.MessageType.HasFlag(MessageType.ServerMessage) && !this.IsThread && message.Channel != null)
            {
                var getThreadReplies = this.GetThreadReplies(message.Channel, message.Thread);
                threadReplyTasks.Add(getThreadReplies);
            }
            
            if (this.Properties.ShowMyMentions)
            {
                if (message is IMMessage callMessage)
                {
                    // Only messages from this control's own IM account are considered. The
                    // `Contains` check stops a message that the channel branch already took from
                    // being added twice.
                    if (callMessage.AccountId == this.Properties.IMAccount.IMConfiguration.ConfigurationUID)
                    {
                        if ((this.IsMyMessageWithReactions(message) || this.HasMentionMe(message)) && !newMessages.Contains(message))
                        {
                            newMessages.Add(message);
                        }
                    }
                }
            }
        }

        if (newMessages.Count > 0)
        {
            // Adds all collected messages in one batch through `SafeInvokeLocal`.
            SafeInvokeLocal(() => AddMessagesToControl2(newMessages.ToArray(), true, true));

            if (doUpdate)
            {
                this.UpdateDatesAndAvatars();
            }
        }

        // Wait for all thread reply loads to complete
        foreach (var loadTask in threadReplyTasks)
        {
            // Each load is awaited separately, so one failed fetch does not stop the rest.
            try
            {
                var page = await loadTask;
                foreach (var reply in page.Messages)
                {
                    _ = reply;
                }
            }
            catch (Exception)
            {
                // Error loading replies — continue with other tasks
            }
        }
    }

    /// <summary>
    /// A blank page starting to load gets the chat HTML written into it. When loading ends, scripts
    /// are injected, the overlay is hidden and the first history page is shown with its thread
    /// replies, errors and scroll position.
    /// </summary>
    private async void WebBrowser_DocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
    {
        if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.StartLoading && e.Frame.Url == "about:blank")
        {
            this.SetDocumentHtml(false);
        }
        else if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.EndLoading)
        {
            // Detaches the `OnDocumentChange` handler before scripts are added.
            this.webBrowser.DocumentChange -= this.OnDocumentChange;
            this.AddScripts();
            this.panelOverlay.Visible = false;

            if (this.chatProperties != null)
            {
                // The loading indicator stays visible while history and replies are fetched, and
                // is disabled again below.
                this.EnableHtmlElement(loadingClass);

                // Try delete the last history message for COM authentication messages
                if (this.Properties.IMAccount.GetOnlineState(out _) && this.Properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.COM_AUTH) 
                    && this.ContactIM != null)
                {
                    // Only for an online account with the `COM_AUTH` capability and a known
                    // contact.
                    this.Properties.IMAccount.DeleteHistory(this.ContactIM.IMType, this.ContactIM.Uin);
                }

                // Get all the history messages
                var token = this.tokenSource.Token;
                // The token is captured before the await and checked after each await, so a
                // cancelled load stops before it touches the page.
                var page = await this.HistoryProvider.GetOlderMessages(token);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                var messages = page.Messages;

                // Get all thread replies
                var threadReplies = await this.GetThreadRepliesForMessages(messages);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                this.DisableHtmlElement(loadingClass);

                if (this.HistoryProvider.HasLaterMessages)
                {
                    this.EnableHtmlElement(showLaterMessagesClass);
                }

                if (this.shouldActivateTextBox)
                {
                    this.ActiveControl = this.textMessage.WebBrowser;
                }

                // The thread's root message is added first so it sits above its replies.
                if (this.Properties.ThreadMessage != null)
                {
                    this.AddMessagesToControl([this.Properties.ThreadMessage], true, false);
                }

                // Add messages to the control
                if (messages.Any())
                {
                    // Skips messages already in `this.messages`, for example ones added by
                    // `MessageReceived` while loading ran, which avoids duplicate rows.
                    var newMessages = messages.Where(m => !this.messages.Contains(m)).ToArray();
                    this.AddMessagesToControl(newMessages, false, false);
                    this.AddThreadReplies(threadReplies, true);
                    var preselectedMessage = messages.FirstOrDefault(m => m.UniqueId == this.Properties.PreselectedMessageId);
                    if (preselectedMessage != null)
                    {
                        this.SelectMessage(preselectedMessage);
                    }
                    this.webBrowser.ExecuteJavaScript("scrollBottom();");
                }

                // Error precedence: the provider's localized text first, then the generic loading
                // error, then "no messages". The last appears only when no archive load is running
                // and this is not a thread view.
                if (!page.LocalizedError.IsNullOrEmpty())
                {
                    this.ShowErrorMessage(page.LocalizedError);
                }
                else if (page.HasError)
                {
                    this.ShowErrorMessage(Resources.UI.Controls_base.ChatLoadingErrorMessage);
                }
                else if (!messages.Any() && !page.ArchiveLoading && !this.IsThread)
                {
                    this.ShowErrorMessage(Resources.UI.Controls_base.NoMessagesToShow);
                }

                this.UpdateDatesAndAvatars();
                this.UpdateFileTransfers();
                // Set only after every loading step has finished.
                this.loadingFinished = true;
                this.webBrowser.ExecuteJavaScript("windowResized()");
            }
        }
    }

    /// <summary>
    /// Toggles the saved state of a message on the server. It returns silently for null, id-less or
    /// secret messages, or when no IM identity with a `Uin` can be found. It acts only if the
    /// history provider allows `SaveMessage`, and it reports failures in a message box.
    /// </summary>
    private async Task SaveToStarred(IIMMessage? message)
    {
        if (message == null || message.UniqueId == null || message.Flags.HasFlag(IMFlags.SecretMessage))
        {
            return;
        }

        // The chat's own contact is preferred, and the channel's primary IM is the fallback.
        var componentUid = this.ContactIM ?? message.Channel?.PrimaryIM;

        if (componentUid?.Uin == null)
            return;

        var supported = this.HistoryProvider.GetSupportedMessageActions(message);
        if (supported.HasFlag(ChatMessageActionType.SaveMessage))
        {
            try
            {
                if (message.Flags.HasFlag(IMFlags.SavedMessage))
                {
                    await this.Properties.IMAccount.UnsaveMessage(message.UniqueId, componentUid.Uin);
                }
                else
                {
                    await this.Properties.IMAccount.SaveMessage(message.UniqueId, componentUid.Uin);
                }
            }
            catch (Exception ex)
            {
                Common.UI.MessageBox.Show(this, string.Format(Resources.UI.Chat.SaveMessageError, ex.Message), Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Builds a message for the channel and sends either its files or its text. An
    /// `editingMessageId` makes this an edit, which skips the file path and leaves edit mode
    /// afterwards.
    /// </summary>
    private async void SendMessage(IContact channel, string text, string? thread)
    {
        if (channel == null)
        {
            return;
        }

        var componentUid = channel.PrimaryIM.EnsureNotNull();

        if (!this.SendMessageOnEnter)
        {
            // Without send-on-Enter, each "<div>" gets a "<br>" before it so that lines typed with
            // Enter stay separate lines.
            text = text.Replace("<div>", "<br><div>");
        }

        // The emptiness test decodes entities and drops "<br>". For example, "<br><br>" becomes ""
        // and is not sent unless attachments exist.
        if (!HttpUtility.HtmlDecode(text).Replace("<br>", "").IsNullOrEmptyOrWhitespace() || this.controlAttachments.Attachments.Any())
        {
            var message = new IMMessageComposer(componentUid.ContactOid, channel, channel, componentUid.IMType, componentUid.SpecificUin,
                IMFlags.Sent, DateTime.UtcNow, thread ?? string.Empty, string.Empty, text, MessageType.SentMessage, editingMessageId, default, default, default);

            // Checked after composing but before clearing the editor, so the user's text survives
            // a failed send.
            if (!this.Properties.IMAccount.IsConnected())
            {
                Common.UI.MessageBox.Show(this.ParentForm, Resources.UI.Controls_base.MessageCannotBeSend, Resources.UI.Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            bool success;
            var attachments = this.controlAttachments.Attachments.ToList();
            // Attachments are sent only for new messages. An edit (non-empty `UniqueId`) always
            // takes the text path.
            if (attachments.Any() && message.UniqueId.IsNullOrEmpty())
            {
                if (this.Properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.SUPPORTS_ONLY_ONE_ATTACHMENT_PER_MESSAGE) && attachments.Count > 1)
                {
                    Common.UI.MessageBox.Show(this.ParentForm, Resources.UI.Controls_base.ChatOneAttachmentSupported, Resources.UI.Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var files = attachments.Select(a => (a.ContentStream, a.Filename)).ToList();
                // The editor is cleared before the upload starts. The text travels with the files
                // through `SendFilesAsync`.
                this.ClearTextMessage(false);
                success = await this.SendFilesAsync(files, componentUid, thread, text);
            }
            else
            {
                // Counts sends in flight atomically before marking the UI as sending.
                // `OnSendMessageCompleted` is passed as the completion callback.
                Interlocked.Increment(ref this.sendingMessages);
                this.SetSendingMessage();
                success = IMManager.Instance.SendMessage(this.Properties.IMAccount, message, this.OnSendMessageCompleted);
            }

            if (success)
            {
                this.ClearTextMessage(false);
                this.changeChatState(ChatStateType.Gone);
            }
            else
            {
                // A send that fails synchronously is reported through the same completion callback
                // with `CompletionStatus.Error`.
                this.OnSendMessageCompleted(new(CompletionStatus.Error));
            }

            if (!message.UniqueId.IsNullOrEmpty())
            {
                this.stripButton_CancelEdit_Click(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Sends on a plain Enter (no Shift, no Alt, and modifiers other than Ctrl alone) when
    /// send-on-Enter is enabled. Empty text only swallows the key. Otherwise the editor script
    /// decides, and the send result sets `Handled` or `SuppressKeyPress`.
    /// </summary>
    private async void OnKeyDown(KeyEventArgs e)
    {
        var tcs = new TaskCompletionSource();

        if (e.KeyCode == Keys.Enter && this.SendMessageOnEnter && !e.Shift && !e.Alt && e.Modifiers != Keys.Control)
        {
            if (this.TextMessageText.IsNullOrEmpty())
            {
                e.SuppressKeyPress = true;
                return;
            }
            else
            {
                this.textMessage.WebBrowser.EvaluateJavaScript("canSendOnEnterPress()", (result, message) =>
                {
                    if (result is true)
                    {
                        var newMessage = this.SendMessage();
                        switch (newMessage)
                        {
                            case SendNewMessageResult.Success: e.Handled = true; break;
                            case SendNewMessageResult.TextEmpty: e.SuppressKeyPress = true; break;
                        }
                    }
                    // Completes the awaited task once the script callback has run, whether or not
                    // a send happened.
                    tcs.TrySetResult();
                });
            }
        }

        await tcs.Task;
    }

    /// <summary>
    /// Opens web links with the shell. Any other URL is matched against the message action values,
    /// and only when the user has the `PrimaryActions` permission.
    /// </summary>
    private async void LinkClicked(CefWebBrowserEx.BrowseEventArgs e)
    {
        var value = e.Request.Url;
        const string emailPrefix = "mailto:";

        if (value.StartsWith("http", true, CultureInfo.InvariantCulture) || value.StartsWith("https", true, CultureInfo.InvariantCulture))
        {
            await this.ShellExecute(e.Request.Url, ShellVerb.Open);
        }
        else if (MailClient.Security.SecurityManager.Instance.CheckUserPermissions(MailClient.Security.UserAction.PrimaryActions))
        {
            if (value == MessageAction.ReplyOption.Value)
            {
                this.Reply();
            }
            else if (value == MessageAction.ReplyAllOption.Value)
            {
                this.ReplyAll();
            }
            else if (value == MessageAction.ForwardOption.Value)
            {
                this.Forward();
            }
            else if (value == MessageAction.SenderAvatarLoadedOption.Value)
            {
                this.UpdateAvatars();
            }
            else if (value == MessageAction.AcceptApproveOption.Value)
            {
                if (this.ContactApproval == null) 
                    return;

                // Join-server approvals are sent with the join flag; other approval types are not.
                var isJoinRequest = this.ContactApproval.ApprovalType == ApprovalType.JoinServer;
                this.ActiveControl = null; // Just move focus away because we are deleting history.
                var task = await this.Properties.IMAccount.ApproveContact(this.ContactApproval.InviterUin, this.ContactApproval.ContactOid, isJoinRequest, ApprovalAction.Accept);

                // Approval controls are refreshed only when the returned task is already
                // completed.
                if (task.IsCompleted)
                {
                    this.UpdateContactApprovalControlVisibility();
                }
            }
            else if (value == MessageAction.RejectApproveOption.Value)
            {
                if (this.ContactApproval == null) 
                    return;

                var isJoinRequest = this.ContactApproval.ApprovalType == ApprovalType.JoinServer;
                this.ActiveControl = null; // Just move focus away because we are deleting history.
                var task = await this.Properties.IMAccount.ApproveContact(this.ContactApproval.InviterUin, this.ContactApproval.ContactOid, isJoinRequest, ApprovalAction.Reject);

                if (task.IsCompleted)
                {
                    this.UpdateContactApprovalControlVisibility();
                }
            }
            else if (value == MessageAction.CancelApproveOption.Value)
            {
                if (this.ContactApproval == null) 
                    return;

                var isJoinRequest = this.ContactApproval.ApprovalType == ApprovalType.JoinServer;
                this.ActiveControl = null; // Just move focus away because we are deleting history.
                var task = await this.Properties.IMAccount.CancelApproveRequest(this.ContactApproval.InviterUin, this.ContactApproval.ContactOid, isJoinRequest);

                if (task.IsCompleted)
                {
                    this.UpdateContactApprovalControlVisibility();
                }
            }
        }
    }
}
