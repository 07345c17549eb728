/*
 * Handles events from the chat control's embedded browser and its composer: keys, navigation,
 * page-script callbacks, context menus, drag and drop, and remote chat-state changes. Page script
 * talks back through webBrowser_JsFunctionCallback as a CEF list whose first element names the
 * function, and the handler branches on that string to scrolling, selection, menu tagging, thread
 * replies and tooltip balloons. Message and contact lookups go through FindMessage and
 * FindContact, which return null once the program is shutting down, the control is disposed or
 * chatProperties is absent, so callers check for null before acting. History paging toggles page
 * elements with Enable/DisableHtmlElement around awaited provider calls and reads the shared
 * tokenSource token to stop early. The "messageContextMenu" callback stores the clicked message in
 * menu item Tags, where BeforeContextMenuOpen and later menu commands find it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Scaling;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.CSS;
using MailClient.Emoji.BaseEmoji;
using MailClient.Emoji.Slack;
using MailClient.IM;
using MailClient.Resources.Scripts;
using MailClient.Resources.UI;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Attributes;
using MailClient.Storage.Constants;
using MailClient.Storage.Views;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Buffers;
using MailClient.UI.Controls.Avatars;
using MailClient.UI.DataObjects;
using MailClient.UI.Dialogs;
using MailClient.UI.Forms;
using MailClient.UI.Helpers;
using MailClient.UI.Menus;
using MailClient.UI.RateLimits;
using MailClient.UI.Themes;
using Xilium.CefGlue;
using MessageBox = MailClient.Common.UI.MessageBox;
using ChatResources = MailClient.Resources.UI.Chat;

namespace MailClient.UI.Controls.Chat;

public partial class ControlChat : UserControl, IUIDispatcher
{
    /// <summary>
    /// Turns a remote contact's chat state into status text and applies it. Typing and None change
    /// the typing control's user list, while every other state writes the label.
    /// </summary>
    private void UpdateChatStateText(ChatStateType state, IContact contact)
    {
        // The text is built before the visibility check, so it is thrown away when the overlay or
        // a pending send suppresses display.
        string stateText = string.Empty;
        bool hasStateText = false;
        string fileAs = contact.FileAs;
        switch (state)
        {
            case ChatStateType.Typing:
                hasStateText = true;
                stateText = string.Format(Controls_base.UserIsTyping, fileAs);
                break;
            case ChatStateType.Disconnected:
                hasStateText = true;
                stateText = string.Format(Controls_base.UserIsGone, fileAs);
                break;
            case ChatStateType.TypingStopped:
                hasStateText = true;
                stateText = string.Format(Controls_base.UserPausedTyping, fileAs);
                break;
            case ChatStateType.None:
            case ChatStateType.Active:
            case ChatStateType.TypingContinue:
                hasStateText = false;
                stateText = string.Empty;
                break;
        }
        // While the overlay panel is visible or any send is still pending (sendingMessages not
        // zero), the update is dropped completely, typing-list changes included.
        if (panelOverlay.Visible || sendingMessages != 0)
        {
            return;
        }
        // The Typing and None branches leave the label untouched, so any text written by an
        // earlier Disconnected or TypingStopped state stays until a later state overwrites it.
        if (state == ChatStateType.Typing)
        {
            controlTyping.AddTypingUser(contact);
        }
        else if (state == ChatStateType.None)
        {
            controlTyping.RemoveTypingUser(contact);
        }
        else
        {
            // Disconnected and TypingStopped show text formatted with the contact's FileAs, while
            // Active and TypingContinue clear the label.
            labelTyping.Text = (hasStateText ? stateText : string.Empty);
        }
    }

    /// <summary>
    /// Stopping the timer first makes each inactivity period report only once that the local user
    /// paused typing.
    /// </summary>
    private void timerActivity_Tick(object sender, EventArgs e)
    {
        timerActivity.Stop();
        changeChatState(ChatStateType.TypingStopped);
    }

    private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        // Only a bare Escape, with no Shift, Ctrl or Alt, removes the last-read marker in the page
        // and raises EscKey for the host.
        if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
        {
            webBrowser.ExecuteJavaScript("removeLastReadLine();");
            EscKey?.Invoke(this, new EventArgs());
        }
    }

    private void webBrowser_KeyDown(object sender, KeyEventArgs e)
    {
        // Key code and modifiers are combined into one Keys value so IsPaste can recognise
        // combinations such as Ctrl+V. The key is marked handled only when pasteDataObject reports
        // it used the clipboard data; otherwise the browser's own paste runs.
        if ((e.KeyCode | e.Modifiers).IsPaste())
        {
            e.Handled = pasteDataObject(Clipboard.GetDataObject());
        }
    }

    private void webBrowser_ClientSizeChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Reacts only to main-frame navigations. It opens a thread view from the URI, then handles the
    /// first of the composer's hidden inputs editInput, channelInput and messageInput that exists.
    /// </summary>
    private async void webBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
    {
        if (e.Frame == null || !e.Frame.IsMain)
        {
            return;
        }
        // The part of the URI after the first seven characters (the length of "mailto:") is used
        // as the thread id, with an empty channel id.
        await OpenThreadView(e.Uri.Substring("mailto:".Length), "");
        // A non-null input ends the method even when its value is empty; only a non-empty value
        // triggers an action, and later inputs are not read.
        string editInput = textMessage.WebBrowser.GetHiddenInputValue("editInput");
        if (editInput != null)
        {
            if (editInput != "")
            {
                try
                {
                    // The value is split on '/' and the second segment, URL-unescaped, is the
                    // message id: "edit/abc%2F1" yields "abc/1". Only UriFormatException is caught
                    // and reported.
                    string oldMessageId = Uri.UnescapeDataString(editInput.Split(new char[1] { '/' })[1]);
                    StartMessageEditing(FindMessage(oldMessageId));
                }
                catch (UriFormatException error)
                {
                    ErrorReporter.ReportError(error);
                }
            }
            return;
        }
        string channelInput = textMessage.WebBrowser.GetHiddenInputValue("channelInput");
        if (channelInput != null)
        {
            if (channelInput != "")
            {
                try
                {
                    // Same layout as editInput: the unescaped second segment is the id of the
                    // contact whose conversation is opened.
                    ShowConversation(FindContact(Uri.UnescapeDataString(channelInput.Split(new char[1] { '/' })[1])));
                }
                catch (UriFormatException error2)
                {
                    ErrorReporter.ReportError(error2);
                }
            }
            return;
        }
        string messageInput = textMessage.WebBrowser.GetHiddenInputValue("messageInput");
        if (messageInput == null)
        {
            return;
        }
        if (messageInput != "")
        {
            try
            {
                // Here segment 1 is the channel id and segment 2 the message id, so "m/C1/M9"
                // shows message "M9" in channel "C1".
                string[] parts = messageInput.Split(new char[1] { '/' });
                ShowMessage(FindContact(Uri.UnescapeDataString(parts[1])), Uri.UnescapeDataString(parts[2]));
            }
            catch (UriFormatException error3)
            {
                ErrorReporter.ReportError(error3);
            }
        }
    }

    /// <summary>
    /// Opens a thread view for a thread id in a channel, asking the server for the thread's replies
    /// when the message is not stored locally.
    /// </summary>
    private async Task OpenThreadView(string threadId, string channelId)
    {
        IMMessage iMMessage = FindMessage(threadId, ignoreFolderQuery: true);
        ContactItem contactItem = FindContact(channelId);
        // Without a known channel contact nothing can be fetched or opened, so the method ends.
        if (contactItem == null)
        {
            return;
        }
        if (iMMessage == null)
        {
            if (contactItem?.PrimaryIM == null)
            {
                return;
            }
            try
            {
                // After fetching the replies the lookup is repeated, this time without
                // ignoreFolderQuery. Cancelling tokenSource ends the method without opening
                // anything.
                await Properties.IMAccount.GetThreadReplies(contactItem.PrimaryIM.EnsureNotNull().Uin, threadId, null, tokenSource.Token);
                iMMessage = FindMessage(threadId);
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
        if (iMMessage == null)
        {
            return;
        }
        // In a channel view the chat opens on the thread root: a reply's Thread id, or else the
        // given id. The root is fetched first when it is not stored.
        if (Channel != null)
        {
            string thread = (iMMessage.MessageType.HasFlag(MessageType.ThreadReply) ? iMMessage.Thread : threadId);
            if (FindMessage(thread) == null)
            {
                try
                {
                    await Properties.IMAccount.GetThreadReplies(contactItem.PrimaryIM.EnsureNotNull().Uin, thread, null, tokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
            IMManager.Instance.StartChat(this, Properties.IMAccount, contactItem, thread);
        }
        else
        {
            // Outside a channel view the chat starts on the message's own channel. The last
            // argument is true when this view shows thread replies or mentions.
            IMManager.Instance.StartChat(this, Properties.IMAccount, iMMessage.Channel, threadId, Properties.ShowThreadReplies || Properties.ShowMyMentions);
        }
    }

    /// <summary>
    /// Loads one page of older history. The show-older element is hidden and the loading indicator
    /// shown, then the page is added, followed by thread replies for its messages.
    /// </summary>
    private async Task LoadOlderMessages()
    {
        StopScroll(true);
        DisableHtmlElement(showOlderMessagesClass);
        EnableHtmlElement(loadingClass);
        // The token is captured before the await so a cancel during the fetch is seen afterwards.
        // The fetched messages are still added, but the method then returns before hiding the
        // loading indicator.
        CancellationToken token = tokenSource.Token;
        ChatPage olderMessages = await HistoryProvider.GetOlderMessages(token);
        AddMessages(olderMessages.Messages.ToArray());
        if (token.IsCancellationRequested)
        {
            return;
        }
        List<IIMMessage> threadRepliesForMessages = await GetThreadRepliesForMessages(olderMessages.Messages);
        AddThreadReplies(threadRepliesForMessages, false);
        DisableHtmlElement(loadingClass);
        if (olderMessages.HasError)
        {
            ShowErrorMessage(Controls_base.NoMessagesToShow);
        }
        // StopScroll is called again, with no argument, only when the page actually held messages.
        if (olderMessages.Messages.Any())
        {
            StopScroll();
        }
        // The show-older element stays hidden when the provider reports no further pages.
        if (!olderMessages.HasMorePages)
        {
            DisableHtmlElement(showOlderMessagesClass);
        }
    }

    /// <summary>
    /// Loads one page of newer history. It works like LoadOlderMessages but fetches no thread
    /// replies and drives the page's keepScroll flag.
    /// </summary>
    private async Task LoadLaterMessages()
    {
        StopScroll(true);
        // keepScroll is set to true in the page for the load and reset to false only when the page
        // brought messages.
        webBrowser.ExecuteJavaScript("keepScroll = true;");
        DisableHtmlElement(showLaterMessagesClass);
        EnableHtmlElement(loadingClass);
        CancellationToken token = tokenSource.Token;
        ChatPage laterMessages = await HistoryProvider.GetLaterMessages(token);
        AddMessages(laterMessages.Messages.ToArray());
        if (token.IsCancellationRequested)
        {
            return;
        }
        DisableHtmlElement(loadingClass);
        // The show-later element comes back only when there was no error and the provider still
        // has later messages.
        if (laterMessages.HasError)
        {
            ShowErrorMessage(Controls_base.NoMessagesToShow);
        }
        else if (HistoryProvider.HasLaterMessages)
        {
            EnableHtmlElement(showLaterMessagesClass);
        }
        if (laterMessages.Messages.Any())
        {
            StopScroll();
            webBrowser.ExecuteJavaScript("keepScroll = false;");
        }
    }

    /// <summary>
    /// Puts the composer into edit mode for a message. It stores editingMessageId, shows the cancel
    /// button, clears and disables attachments, loads the message HTML and puts the caret at the
    /// end. A null message does nothing.
    /// </summary>
    private void StartMessageEditing(IIMMessage message)
    {
        if (message != null)
        {
            editingMessageId = message.UniqueId;
            SetVisibility(stripButton_CancelEdit, true);
            controlAttachments.ClearAttachments();
            controlAttachments.Enabled = false;
            stripButton_Attachment.Enabled = false;
            textMessage.WebBrowser.SetInnerHtml(message.Message);
            textMessage.WebBrowser.Focus();
            textMessage.WebBrowser.SetCaretOnEnd();
        }
    }

    /// <summary>
    /// Starts a chat with the given conversation; a null conversation is ignored.
    /// </summary>
    private void ShowConversation(IContact conversation)
    {
        if (conversation != null)
        {
            IMManager.Instance.StartChat(this, Properties.IMAccount, conversation);
        }
    }

    /// <summary>
    /// Asks IMManager to show the message id within the channel; a null channel does nothing.
    /// </summary>
    private void ShowMessage(IContact channel, string messageId)
    {
        if (channel != null)
        {
            IMMessage iMMessage = FindMessage(messageId);
            if (iMMessage != null && iMMessage.MessageType.HasFlag(MessageType.GroupInvitation))
            {
                iMMessage = FindMessage(iMMessage.Thread).EnsureNotNull();
            }
            IMManager.Instance.ShowMessage(this, channel, messageId);
        }
    }

    /// <summary>
    /// When nothing is selected, the id passed on is null.
    /// </summary>
    public async Task DeleteSelectedMessageAsync()
    {
        await DeleteMessageAsync(SelectedMessage?.UniqueId);
    }

    /// <summary>
    /// The page element and the local message are removed before the server delete is awaited, so
    /// the view changes at once. A failure shows a message box with the id and the exception text.
    /// </summary>
    private async Task DeleteMessageAsync(string id)
    {
        WebBrowserMessage webBrowserMessage = webBrowser.CreateMessage("itemRemoved");
        // Page elements are named "msg_" plus the unique id, the same scheme used by selectMessage
        // and getReactionMenuPosition.
        webBrowserMessage.Add("msg_" + id);
        webBrowserMessage.SendMessage();
        RemoveMessage(SelectedMessage);
        try
        {
            await Properties.IMAccount.DeleteMessage(Channel.PrimaryIM.EnsureNotNull(), SelectedMessage);
        }
        catch (Exception ex)
        {
            isMessageDeletionInProgress = true;
            MessageBox.Show(this, string.Format(ChatResources.MessageDeleteError, id, ex.ToString()), ChatResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// Shows a reaction picker anchored to a message. The page script returns the message element's
    /// box, which is scaled into control coordinates. Null and draft messages are ignored.
    /// </summary>
    public void AddReaction(IIMMessage message)
    {
        if (message != null && !message.Flags.HasFlag(IMFlags.Draft))
        {
            // The menu item CSS class follows whether the active theme is dark.
            string className = (ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme ? "smile_menuitem_inverted" : "smile_menuitem");
            webBrowser.EvaluateJavaScript($"getReactionMenuPosition('msg_{message.UniqueId}', '{className}')", delegate(CefProcessMessage msg)
            {
                // The page box is in CSS pixels, so each value is multiplied by zoom/100 and the
                // DPI height factor, then grown 10 px on each side. Left 100 at 125% zoom and
                // scale 1.5 gives 187 - 10 = 177, and width 40 gives 75 + 20 = 95.
                float zoom = (float)webBrowser.Zoom / 100f;
                float scale = ScaleUtils.GetScaleFactor(this).Height;
                CefListValue list = msg.Arguments.GetList(0);
                double top = list.GetDouble(0);
                double left = list.GetDouble(1);
                double width = list.GetDouble(2);
                double height = list.GetDouble(3);
                Rectangle rect = new Rectangle((int)(left * (double)zoom * (double)scale) - 10, (int)(top * (double)zoom * (double)scale) - 10, (int)(width * (double)zoom * (double)scale) + 20, (int)(height * (double)zoom * (double)scale) + 20);
                IIMAccount iMAccount = Properties.IMAccount;
                // An account with a fixed reaction list gets that list. Otherwise the full emoji
                // picker is shown, with the account's custom emoji and capped at its maximum emoji
                // version.
                if (iMAccount.AllowedReactions.Any())
                {
                    balloonManager.ShowBalloon<BaloonReactions>(message, this, rect, BalloonAlignment.Top, this, balloonManager, iMAccount.AllowedReactions);
                }
                else
                {
                    balloonManager.ShowBalloon<BalloonEmoji>(message, this, rect, BalloonAlignment.Top, this, new CustomEmojiList(iMAccount.CustomEmoji)
                    {
                        Enabled = true
                    }, iMAccount.MaxEmojiVersion, balloonManager);
                }
            });
        }
    }

    /// <summary>
    /// Toggles a reaction. If the current user already has a reaction with this name on the message
    /// it is deleted; otherwise it is added. A missing name is derived from the emoji code by the
    /// Slack parser.
    /// </summary>
    internal async Task AddMessageReaction(IIMMessage message, string emojiCode, string emojiName)
    {
        if (emojiName == null)
        {
            emojiName = SlackEmojiParser.Instance.GetSlackEmojiShortName(emojiCode);
        }
        ContactIM primaryIM = message.Channel?.PrimaryIM;
        // The channel's primary IM contact and the message id are both required; without them
        // nothing is sent. Server errors are shown in a message box.
        if (primaryIM != null && message.UniqueId != null)
        {
            try
            {
                MessageReaction messageReaction = new MessageReaction(message.UniqueId, emojiName, emojiCode);
                if (message.Reactions.Any((ItemReaction r) => r.Name == emojiName && r.UserUin == Properties.IMAccount.UserUin))
                {
                    await Properties.IMAccount.DeleteReaction(primaryIM, messageReaction);
                }
                else
                {
                    await Properties.IMAccount.AddReaction(primaryIM, messageReaction);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format(ChatResources.MessageReactionError, ex.Message), ChatResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }

    /// <summary>
    /// Opens the remind-me dialog; null and draft messages are ignored.
    /// </summary>
    public void RemindMeMessage(IIMMessage message)
    {
        if (message != null && !message.Flags.HasFlag(IMFlags.Draft))
        {
            FormChatRemindMe.ShowRemindMe(message, Properties.IMAccount);
        }
    }

    public void OpenSelectedMessageThread()
    {
        OpenMessageThread(SelectedMessage);
    }

    /// <summary>
    /// Highlights the message in the page and records it. Unlike the page's "messageSelected"
    /// callback, this does not raise SelectedMessageChanged.
    /// </summary>
    public void SelectMessage(IIMMessage message)
    {
        webBrowser.ExecuteJavaScript("selectMessage('msg_" + message.UniqueId + "');");
        SelectedMessage = message;
    }

    /// <summary>
    /// Downloads the message's first attachment. Without one, a shared document is first converted
    /// into a file attachment; if conversion yields null or there is no document, nothing is saved.
    /// </summary>
    public async Task SaveMessage(IIMMessage message)
    {
        IMAccountAttachment iMAccountAttachment = message.Attachments.FirstOrDefault();
        IIMAccount account = Account;
        if (iMAccountAttachment == null)
        {
            if (message.SharedContent is SharedContentDocument document)
            {
                AttachmentInfo info = await account.ConvertSharedDocumentToFileAttachment(document);
                if (info != null)
                {
                    account.DownloadAttachment(info, this);
                }
            }
        }
        else
        {
            account.DownloadAttachment(iMAccountAttachment, this);
        }
    }

    private void OpenMessageThread(IIMMessage message)
    {
        // A reply's Thread id is used when present, otherwise the message's own id, so opening
        // from the root or from any reply reaches the same thread. A null message or a missing
        // channel does nothing.
        string threadId = ((!string.IsNullOrEmpty(message?.Thread)) ? message.Thread : message?.UniqueId);
        if (threadId != null && Channel != null)
        {
            IMManager.Instance.StartChat(this, Properties.IMAccount, Channel, threadId);
        }
    }

    /// <summary>
    /// Resolves a uin to a channel contact through the account, showing an error and returning null
    /// when none is found.
    /// </summary>
    private async Task<IContact> FindChannelForUser(string specificUin)
    {
        _ = Properties.ContactFolder.ContactItems;
        IContact iContact = await Properties.IMAccount.GetChannel(specificUin);
        if (iContact == null)
        {
            MessageBox.Show(this, ChatResources.ChannelNotFoundMessage, ChatResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return null;
        }
        ContactIM primaryIM = iContact.PrimaryIM;
        // A group chat whose SpecificUin differs from both the requested uin and its own Uin is
        // resolved again through that SpecificUin.
        if (primaryIM.ContactType == IMContactType.GroupChat && specificUin != primaryIM.SpecificUin && primaryIM.Uin != primaryIM.SpecificUin)
        {
            return await FindChannelForUser(primaryIM.SpecificUin);
        }
        // Group chats and channel invitations yield null; any other contact type is returned.
        if (primaryIM.ContactType == IMContactType.GroupChat || primaryIM.ContactType == IMContactType.ChannelInvitation)
        {
            return null;
        }
        return iContact;
    }

    private void webBrowser_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
    {
        // The message is read before Tag is replaced with the CEF params. It is therefore present
        // only when a "messageContextMenu" callback stored one since the last menu opening.
        IMMessage message = menuStripWebBrowser.Tag as IMMessage;
        menuStripWebBrowser.Tag = e.Params;
        if (chatProperties == null)
        {
            e.Cancel = true;
            return;
        }
        // The image's source URL is the default target, but a link starting with "openfile" on an
        // image takes precedence.
        string uri = ((e.Params.HasImageContents && e.Params.SourceUrl != null) ? e.Params.SourceUrl : null);
        if (e.Params.HasImageContents && e.Params.LinkUrl != null && e.Params.LinkUrl.StartsWith("openfile"))
        {
            uri = e.Params.LinkUrl;
        }
        // Open and Download image appear only for a target not starting with "img", and both carry
        // the target as their Tag.
        menuItem_WebBrowser_OpenImage.Visible = (menuItem_WebBrowser_DownloadImage.Visible = uri != null && !uri.StartsWith("img"));
        menuItem_WebBrowser_OpenImage.Tag = uri;
        menuItem_WebBrowser_DownloadImage.Tag = uri;
        // Copy is enabled for copyable content, or for an image wrapped in an openimage or
        // openfiletransfer link.
        menuItem_WebBrowser_Copy.Enabled = e.Params.EditState.HasFlag(CefContextMenuEditState.CanCopy) || (e.Params.HasImageContents && e.Params.LinkUrl != null && e.Params.SourceUrl != null && (e.Params.LinkUrl.StartsWith("openimage") || e.Params.LinkUrl.StartsWith("openfiletransfer")));
        // Copy link address appears only for schemes that CustomUriSchemes marks as user visible.
        menuItem_WebBrowser_CopyLinkAddress.Visible = e.Params.LinkUrl != null && CustomUriSchemes.IsUserVisibleScheme(new Uri(e.Params.LinkUrl).Scheme);
        ChatMessageActionType supportedMessageActions = HistoryProvider.GetSupportedMessageActions(message);
        ChatChannelActionType chatChannelActionType = ChatChannelActionType.None;
        if (Channel is ContactItem channel)
        {
            chatChannelActionType = HistoryProvider.GetSupportedChannelActions(channel.GetChannelInfo());
        }
        // Visibility follows account and channel capabilities. Enabled state follows the message:
        // canUseMessage excludes drafts and messages still sending, and the rest come from the
        // provider's supported message actions.
        bool supportsChannels = Properties.IMAccount.SupportsChannels();
        bool canUseMessage = message != null && !message.Flags.HasFlag(IMFlags.Draft) && !message.Flags.HasFlag(IMFlags.Sending);
        menuItem_WebBrowser_ReplyInThread.Visible = supportsChannels && chatProperties?.CanReplyToMessage == true && !IsThread;
        menuItem_WebBrowser_AddReaction.Visible = supportsChannels && chatChannelActionType.HasFlag(ChatChannelActionType.SendReaction);
        menuItem_WebBrowser_Share.Visible = supportsChannels;
        menuItem_WebBrowser_Save.Visible = message != null && chatChannelActionType.HasFlag(ChatChannelActionType.DownloadFile);
        menuItem_WebBrowser_RemindMe.Visible = supportsChannels && chatChannelActionType.HasFlag(ChatChannelActionType.RemindMe);
        menuItem_WebBrowser_Invite.Visible = Channel != null && chatChannelActionType.HasFlag(ChatChannelActionType.InviteToChannel);
        menuItem_WebBrowser_Delete.Visible = supportsChannels;
        menuItem_WebBrowser_Separator1.Visible = supportsChannels;
        menuItem_WebBrowser_ReplyInThread.Enabled = canUseMessage;
        menuItem_WebBrowser_AddReaction.Enabled = supportedMessageActions.HasFlag(ChatMessageActionType.CanReact);
        menuItem_WebBrowser_Share.Enabled = canUseMessage;
        menuItem_WebBrowser_Save.Enabled = supportedMessageActions.HasFlag(ChatMessageActionType.CanSave);
        menuItem_WebBrowser_RemindMe.Enabled = supportedMessageActions.HasFlag(ChatMessageActionType.CanSendReminder);
        menuItem_WebBrowser_Delete.Enabled = supportedMessageActions.HasFlag(ChatMessageActionType.CanDelete);
        // Invite is hidden again when the channel itself is only a pending invitation.
        if (menuItem_WebBrowser_Invite.Visible && Channel is ContactItem channel2)
        {
            menuItem_WebBrowser_Invite.Visible = channel2.PrimaryIM.EnsureNotNull().ContactType != IMContactType.ChannelInvitation;
        }
    }

    /// <summary>
    /// Entry point for page-script callbacks. Argument 0 names the function and the rest are its
    /// parameters; nothing is handled without chatProperties.
    /// </summary>
    private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
    {
        if (chatProperties == null)
        {
            return;
        }
        using CefListValue cefListValue = message.Arguments;
        string functionName = cefListValue.GetString(0);
        if (functionName == "scrollCallback")
        {
            // Argument 1 says the view is at the bottom, which hides "bottom_info". Argument 2
            // says it reached the top, which starts an unawaited older-history load when the
            // provider has older messages.
            scrolledToEnd = cefListValue.GetBool(1);
            bool reachedTop = cefListValue.GetBool(2);
            if (scrolledToEnd)
            {
                DisableHtmlElement("bottom_info");
            }
            if (reachedTop && HistoryProvider.HasOlderMessages)
            {
                LoadOlderMessages();
            }
        }
        else if (functionName == "messageSelected")
        {
            // The message id is argument 2. The event fires only when the hash code differs from
            // the current selection's, including changes to or from null.
            IMMessage messageWithId = GetMessageWithId(cefListValue.GetString(2));
            if (SelectedMessage?.GetHashCode() != messageWithId?.GetHashCode())
            {
                SelectedMessage = messageWithId;
                this.SelectedMessageChanged?.Invoke(this, SelectedMessage);
            }
        }
        else if (functionName == "messageContextMenu")
        {
            IMMessage messageWithId2 = GetMessageWithId(cefListValue.GetString(2));
            if (messageWithId2 != null)
            {
                // Every message-related menu item and the strip itself get the same message as
                // Tag, for BeforeContextMenuOpen and the menu commands.
                menuItem_WebBrowser_ReplyInThread.Tag = (menuItem_WebBrowser_AddReaction.Tag = (menuItem_WebBrowser_Share.Tag = (menuItem_WebBrowser_Save.Tag = (menuItem_WebBrowser_RemindMe.Tag = (menuItem_WebBrowser_Invite.Tag = (menuItem_WebBrowser_Delete.Tag = messageWithId2))))));
                menuStripWebBrowser.Tag = messageWithId2;
            }
        }
        else if (functionName == "sendThreadReply")
        {
            // Argument 1 is the message id and argument 2 the reply text, with null read as empty.
            // The reply goes to the thread root: the message's Thread if set, else its own id.
            string threadMessageId = cefListValue.GetString(1);
            string replyText = cefListValue.GetString(2) ?? "";
            IMMessage iMMessage = FindMessage(threadMessageId, ignoreFolderQuery: true);
            if (iMMessage != null)
            {
                Send(replyText, iMMessage.Channel, string.IsNullOrEmpty(iMMessage.Thread) ? iMMessage.UniqueId : iMMessage.Thread);
            }
        }
        else if (functionName == "textareaFocusChanged")
        {
            focusInEditControl = cefListValue.GetBool(1);
        }
        else if (functionName == "reactionHover")
        {
            OnReactionHover(cefListValue);
        }
        else if (functionName == "reactionLeave")
        {
            // Leaving a reaction hides its balloon and forgets the hovered message.
            tooltipManager.HideBalloon();
            hoveredReactionMessage = null;
        }
        else if (functionName == "menuTooltipShow")
        {
            OnMenuToolTipShow(cefListValue);
        }
        else if (functionName == "menuTooltipHide")
        {
            tooltipManager.ForceHideBalloon();
        }
        else if (functionName == "contactHover")
        {
            OnContactHover(cefListValue);
        }
        else if (functionName == "contactLeave")
        {
            tooltipManager.HideBalloon();
        }
    }

    /// <summary>
    /// The page sends the tooltip text and element box. Padding and theme background are set here
    /// on every show because OnReactionHover sets them differently on the shared tooltipManager.
    /// </summary>
    private void OnMenuToolTipShow(CefListValue messageArguments)
    {
        string tooltipText = messageArguments.GetString(1);
        double left = messageArguments.GetDouble(2);
        double top = messageArguments.GetDouble(3);
        double width = messageArguments.GetDouble(4);
        double height = messageArguments.GetDouble(5);
        Rectangle elementRect = GetElementRect(left, top, width, height);
        tooltipManager.IgnoreThemeBackground = true;
        tooltipManager.DetailPadding = new Padding(0);
        tooltipManager.ShowBalloon<BalloonMenuTooltip>(tooltipText, this, elementRect, BalloonAlignment.Top);
    }

    /// <summary>
    /// Arguments are message id, reaction name, left and top as doubles, and width and height as
    /// ints. An unknown message shows nothing; otherwise any open balloon is hidden before the
    /// reaction details appear.
    /// </summary>
    private void OnReactionHover(CefListValue messageArguments)
    {
        string messageId = messageArguments.GetString(1);
        string reactionName = messageArguments.GetString(2);
        double left = messageArguments.GetDouble(3);
        double top = messageArguments.GetDouble(4);
        int width = messageArguments.GetInt(5);
        int height = messageArguments.GetInt(6);
        Rectangle elementRect = GetElementRect(left, top, width, height);
        IMMessage messageById = FindMessage(messageId, ignoreFolderQuery: false);
        if (messageById != null)
        {
            hoveredReactionMessage = messageById;
            tooltipManager.IgnoreThemeBackground = false;
            tooltipManager.DetailPadding = new Padding(7);
            tooltipManager.ForceHideBalloon();
            tooltipManager.ShowBalloon<BalloonReactionsDetail>((Account, messageById, reactionName), this, elementRect, BalloonAlignment.Top, this);
        }
    }

    /// <summary>
    /// Only "composerHeightChanged" is handled; other composer callbacks are ignored.
    /// </summary>
    private void textMessage_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
    {
        using CefListValue cefListValue = message.Arguments;
        if (cefListValue.GetString(0) == "composerHeightChanged")
        {
            float zoom = (float)textMessage.WebBrowser.Zoom / 100f;
            SizeF scaleFactor = ScaleUtils.GetScaleFactor(this);
            int composerHeight = cefListValue.GetInt(1);
            // A height of zero is ignored. The new height is the scaled content plus the two
            // toolbar rows and padding, capped at half the control height. The debouncer applies
            // it later.
            if (composerHeight != 0)
            {
                int toolbarHeight = textMessage.Toolbar.Height + textMessage.ToolbarButtons.Height;
                // Example: content 100 at 100% zoom and scale 1.25 gives 125, plus toolbars 60 and
                // padding 10 gives 195. On a control 300 tall this is capped at 150.
                int newHeight = (int)((float)composerHeight * zoom * scaleFactor.Height) + toolbarHeight + textMessage.Padding.Vertical;
                newHeight = Math.Min(newHeight, base.Size.Height / 2);
                textMessageDebouncer.PendingHeight = newHeight;
            }
        }
    }

    /// <summary>
    /// Returns null while shutting down, after disposal or without chatProperties; otherwise
    /// searches the chat folder's messages by unique id.
    /// </summary>
    private IMMessage FindMessage(string id, bool ignoreFolderQuery = false)
    {
        if (Program.ShuttingDown || chatProperties == null || IsDisposed)
        {
            return null;
        }
        return chatProperties.ChatFolder.ChatMessageItems.FindItemByUniqueId(id, ignoreFolderQuery);
    }

    /// <summary>
    /// Same guards as FindMessage, but searches the contact folder's contacts by unique id.
    /// </summary>
    private ContactItem FindContact(string id)
    {
        if (Program.ShuttingDown || chatProperties == null || IsDisposed)
        {
            return null;
        }
        return chatProperties.ContactFolder.ContactItems.FindItemByUniqueId(id);
    }

    /// <summary>
    /// Keeps the view pinned to the bottom after a resize when the last scroll callback reported it
    /// was at the end.
    /// </summary>
    private void webBrowser_SizeChanged(object sender, EventArgs e)
    {
        if (scrolledToEnd)
        {
            webBrowser.ExecuteJavaScript("scrollBottom();");
        }
    }

    /// <summary>
    /// Refuses drops unless sending is possible and attachments are supported. It accepts file
    /// drops, file data objects, file promises, and mail attachment or attachment data objects.
    /// </summary>
    private void ControlChat_DragEnter(object sender, DragEventArgs e)
    {
        if (chatProperties == null || !CanSendMessage)
        {
            e.Effect = DragDropEffects.None;
            return;
        }
        if (!SupportsAttachments)
        {
            e.Effect = DragDropEffects.None;
            return;
        }
        if (e.Data.GetDataPresent(DataFormats.FileDrop) || FileDataObject.IsFileDataObject(e.Data) || FileDataObject.IsFilePromise(e.Data) || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data) || AttachmentDataObject.IsAttachmentDataObject(e.Data))
        {
            e.Effect = DragDropEffects.All;
        }
        else
        {
            e.Effect = DragDropEffects.None;
        }
    }

    /// <summary>
    /// Dropped data goes through the same path as a paste; the result is not used.
    /// </summary>
    private void ControlChat_DragDrop(object sender, DragEventArgs e)
    {
        pasteDataObject(e.Data);
    }

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Intentional")]
    private bool HasDataObject(IDataObject data, bool includeFiles)
    {
        // The result depends only on the data: true just for mail attachment or attachment data
        // objects, whatever includeFiles says.
        if (MailAttachmentDataObject.IsMailAttachmentDataObject(data) || AttachmentDataObject.IsAttachmentDataObject(data))
        {
            return true;
        }
        return false;
    }
}
