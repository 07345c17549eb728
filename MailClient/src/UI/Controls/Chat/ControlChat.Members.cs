using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Contact;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Storage.Application.IM;
using MailClient.UI.Controls.Chat.ContactApproval;
using Xilium.CefGlue;

namespace MailClient.UI.Controls.Chat
{
    public partial class ControlChat : IMessageReactionTarget
    {
        /// <summary>What a send asked from the composer came to.</summary>
        private enum SendNewMessageResult
        {
            /// <summary>The message was handed to the account.</summary>
            Success,

            /// <summary>Nothing to send: the text is empty (markup and spaces only) and no file is attached.</summary>
            TextEmpty,
        }

        /// <summary>Set while a message's deletion failed, so the page keeps showing it.</summary>
        private bool isMessageDeletionInProgress;

        /// <summary>Sends the text to the channel (in the thread; null or empty for the channel itself).</summary>
        private void Send(string text, IContact channel, string? thread)
        {
            SendMessage(channel, text, thread);
        }

        /// <summary>Sends what the composer holds to this chat's channel and thread.</summary>
        private SendNewMessageResult SendMessage()
        {
            if (HttpUtility.HtmlDecode(TextMessageText ?? string.Empty).Replace("<br>", string.Empty).Trim().Length == 0 && !controlAttachments.Attachments.Any())
            {
                return SendNewMessageResult.TextEmpty;
            }

            Send();
            return SendNewMessageResult.Success;
        }

        /// <summary>Messages the chat manager received: those of this channel are shown.</summary>
        private void IMManager_IMMessagesReceived(object sender, ItemWithAccountEventArgs<IIMMessage> e)
        {
            MessageReceived(e);
        }

        /// <summary>A message of the chat folder added, changed or removed: the page shows it as it now is.</summary>
        private void ProcessIMMessage(IMMessage message)
        {
            if (chatProperties == null || IsDisposed)
            {
                return;
            }

            var current = FindMessage(message.UniqueId, true);
            if (current == null)
            {
                RemoveMessage(message);
                ExecuteJavaScript($"if (typeof deleteMessage === 'function') deleteMessage({JsUtils.JavaScriptStringEncode(message.UniqueId, true)});");
                return;
            }

            if (current.Channel?.ComponentUid != Channel?.ComponentUid && !Properties.ShowMyMentions)
            {
                return;
            }

            // The messages shown hold it as it now is (Ctrl+Up edits its present text).
            int index = messages.FindIndex(m => m.UniqueId == current.UniqueId);
            if (index >= 0)
            {
                messages[index] = current;
            }

            RefreshMessage(current);
        }

        /// <summary>Shows the messages received (arriving in order) at the end of the page.</summary>
        private void AddMessagesToControl2(IIMMessage[] msgs, bool scrollToEnd, bool updateLastRead)
        {
            AddMessagesToControl(msgs);
            if (scrollToEnd && !dontScroll && scrolledToEnd)
            {
                ScrollToEnd();
            }

            if (updateLastRead)
            {
                UpdateLastReadValue();
                UpdateLastReadLineVisibility();
            }
        }

        /// <summary>The message of the page's element ("msg_" and the message's id) or of the id.</summary>
        private IMMessage GetMessageWithId(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            return id.StartsWith("msg_", StringComparison.Ordinal) ? FindMessageByElementId(id) : FindMessage(id);
        }

        /// <summary>Takes the message out of the messages shown.</summary>
        private void RemoveMessage(IIMMessage message)
        {
            if (message == null)
            {
                return;
            }

            // The selection stays: DeleteMessageAsync deletes the selected message after taking it out.
            messages?.RemoveAll(m => m.UniqueId == message.UniqueId);
            threadReplies?.RemoveAll(m => m.UniqueId == message.UniqueId);
        }

        /// <summary>Runs the script in the chat page.</summary>
        private void ExecuteJavaScript(string script)
        {
            webBrowser.ExecuteJavaScript(script);
        }

        /// <summary>Runs the script in the chat page and completes when the page has run it.</summary>
        private Task AwaitJavaScript(string script)
        {
            var done = new TaskCompletionSource<bool>();
            webBrowser.EvaluateJavaScript(script, message => done.TrySetResult(true));
            return done.Task;
        }

        /// <summary>Scrolls the page to its last message.</summary>
        private void ScrollToEnd()
        {
            ExecuteJavaScript("if (typeof scrollBottom === 'function') scrollBottom();");
            scrolledToEnd = true;
        }

        /// <summary>Opens the replies of the thread and selects the message in it.</summary>
        private void ShowThread(string uin, string thread, string messageUid)
        {
            ExecuteJavaScript($"if (typeof showThreadReplies === 'function') showThreadReplies(null, {JsUtils.JavaScriptStringEncode("replies_" + thread, true)}); selectMessage({JsUtils.JavaScriptStringEncode("msg_" + messageUid, true)});");
        }

        /// <summary>Shows the reactions of the messages shown as they now are.</summary>
        private void UpdateReactions()
        {
            if (messages == null || chatProperties == null)
            {
                return;
            }

            foreach (var message in messages.Where(m => m.Reactions.Any()).ToList())
            {
                var html = JsUtils.JavaScriptStringEncode(getMessageHtml(message, false));
                ExecuteJavaScript($"updateMessage('msg_{message.UniqueId}', '{html}');");
            }
        }

        /// <summary>Selects the message, scrolls to it and marks the text in it.</summary>
        private void JumpToMessage(string messageId, string textToHighlight)
        {
            var elementId = JsUtils.JavaScriptStringEncode("msg_" + messageId, true);
            ExecuteJavaScript($"selectMessage({elementId}); var el = document.getElementById({elementId}); if (el) el.scrollIntoView();");
            if (!string.IsNullOrEmpty(textToHighlight))
            {
                ExecuteJavaScript($"if (typeof getHighlightor === 'function') {{ var el = document.getElementById({elementId}); if (el) getHighlightor([], true).apply(el, [{JsUtils.JavaScriptStringEncode(textToHighlight, true)}], false); }}");
            }
        }

        /// <summary>The page tells of the pointer over a contact: its card is shown.</summary>
        private void OnContactHover(CefListValue messageArguments)
        {
            ShowMemberBalloon(messageArguments);
        }

        /// <summary>The place in this control of an element of the page.</summary>
        private Rectangle GetElementRect(double left, double top, double width, double height)
        {
            return GetClientBoundsFromBrowser(top, left, width, height);
        }

        /// <summary>Adds the reaction (or takes it away when it is already the user's), its name found from its code.</summary>
        internal Task AddMessageReaction(IIMMessage message, string emojiCode)
        {
            return AddMessageReaction(message, emojiCode, null);
        }

        Task IMessageReactionTarget.AddMessageReaction(IIMMessage message, string emojiCode)
        {
            return AddMessageReaction(message, emojiCode, null);
        }

        /// <summary>The request waiting for the user's answer in this chat; null for none.</summary>
        public ContactApprovalRequest ContactApproval { get; set; }

        /// <summary>The request was answered: it is no longer shown.</summary>
        private void UpdateContactApprovalControlVisibility()
        {
            ContactApproval = null;
            ExecuteJavaScript("if (typeof showElement === 'function') showElement('contactapproval', false);");
        }

        /// <summary>Replies to the selected message in its thread.</summary>
        private void Reply()
        {
            if (SelectedMessage != null)
            {
                OpenMessageThread(SelectedMessage);
            }
        }

        /// <summary>A chat's reply goes to everyone in it: the same as Reply.</summary>
        private void ReplyAll()
        {
            Reply();
        }

        /// <summary>Puts the selected message, quoted, in the composer to be sent on.</summary>
        private void Forward()
        {
            if (SelectedMessage != null)
            {
                textMessage.WebBrowser.SetInnerHtml("<blockquote>" + SelectedMessage.Message + "</blockquote><br>");
            }
        }

        /// <summary>The pictures of the user and of the other side are shown anew (one has come).</summary>
        private void UpdateAvatars()
        {
            using var avatarMyself = MailClient.IM.Common.GetOwnAvatar(Properties.IMAccount, new Size(AVATAR_SIZE, AVATAR_SIZE));
            using var avatar = AvatarHelper.GetAvatarWithFallback(Channel, null, Program.AvatarManager);
            AddOrUpdateAvatar(avatarMyself, "avatar_chatavatarme");
            AddOrUpdateAvatar(avatar, "avatar_chatavatarother");
        }

        /// <summary>Hands the link to the system (off the UI thread): Open shows it in the system's browser.</summary>
        private Task ShellExecute(string url, ShellVerb verb)
        {
            return Task.Run(() => UIUtils.OpenUrl(url));
        }

        /// <summary>Scrolling follows new messages again.</summary>
        private void StopScroll()
        {
            StopScroll(false);
        }

        private void SafeInvoke(Action action)
        {
            Marshalling.SafeInvoke(this, action);
        }

        private bool SafeInvokeRequired()
        {
            return Marshalling.SafeInvokeRequired(this);
        }

        /// <summary>Set while WebBrowser_DocumentChange runs.</summary>
        private bool handlingDocumentChange;

        /// <summary>Once created, the browser writes the chat page into its first blank page and asks this control of the resources the page loads.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            webBrowser.DocumentChange += webBrowser_DocumentChangeOnce;
            webBrowser.BeforeBrowse += Browser_BeforeResourceLoad;
        }

        /// <summary>
        /// WebBrowser_DocumentChange for the browser's document steps, except those its own writing
        /// of the chat document raises while it runs (the browser here raises them at once, inside it).
        /// </summary>
        private void webBrowser_DocumentChangeOnce(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
        {
            if (handlingDocumentChange)
            {
                return;
            }

            handlingDocumentChange = true;
            try
            {
                WebBrowser_DocumentChange(sender, e);
            }
            finally
            {
                handlingDocumentChange = false;
            }
        }
    }
}
