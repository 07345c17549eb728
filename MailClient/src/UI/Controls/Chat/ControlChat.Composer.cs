/*
 * Turns what the user pastes or drops into the chat composer into attachments, handles the message
 * view's context menu, and sends this user's chat state to the contact. pasteDataObject recognizes
 * mail attachments, item attachments, dropped files, virtual file contents, promised files and
 * bitmaps, and passes disk paths on to controlAttachments. The menu handlers read the
 * ContextMenuParams or IMMessage stored in menu Tags to copy images, links or text, or to act on a
 * message. Typing, focus and text events go through changeChatState, which tracks ownChatState and
 * lastComposing to limit notifications. IMManager events reset the view or update the remote
 * contact's state on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Accounts.Types.Teams.Parser;
using MailClient.Archiving;
using MailClient.Attachments;
using MailClient.Common;
using MailClient.Common.Extensions;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Controls.ContextMenuPopupEx;
using MailClient.Common.UI.Forms;
using MailClient.Common.UI.HtmlEditor;
using MailClient.Contact;
using MailClient.Data.Settings.UI.Mail;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.IM.ReactionConstants;
using MailClient.IM.RemindMe;
using MailClient.Interop.Win32;
using MailClient.Resources;
using MailClient.Resources.Icons;
using MailClient.Settings.UI.Forms;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IM;
using MailClient.Storage.IM;
using MailClient.Storage.Native;
using MailClient.Storage.Views;
using MailClient.UI.Attachments;
using MailClient.UI.DataObjects;
using MailClient.UI.Extensions;
using MailClient.UI.Forms;
using MailClient.UI.Mail;
using MailClient.UI.Mail.AttachmentHandlers;
using MailClient.UI.Mail.ImageHandlers;
using MailClient.Utils;
using Xilium.CefGlue;

using WebBrowser = Xilium.CefGlue.WindowsForms.CefWebBrowser;

namespace MailClient.UI.Controls.Chat
{
    public partial class ControlChat : UserControl, IUIDispatcher
    {
        /// <summary>
        /// The format checks run in a fixed order and the first match wins, so data offering both
        /// FileDrop and Bitmap becomes a file attachment. A branch that matches but yields nothing
        /// returns false without trying later formats. The method also returns false when the chat
        /// cannot send, has no contact, or does not support attachments.
        /// </summary>
        private bool pasteDataObject(IDataObject data)
        {
            if (chatProperties == null || !this.CanSendMessage)
                return false;

            if (ContactIM == null)
                return false;

            if (!this.SupportsAttachments)
                return false;

            if (MailAttachmentDataObject.IsMailAttachmentDataObject(data))
            {
                List<string> pasteFilenames = new List<string>();
                foreach (MailClient.Mail.Attachment attachment in MailAttachmentDataObject.GetAttachments(data))
                {
                    // Each attachment is written to a temporary path named after its file name, or
                    // an empty name when that is null, because controlAttachments only takes paths
                    // on disk.
                    string filename = TemporaryFilesManager.GetTemporaryFileName(attachment.FileName ?? String.Empty, false);

                    MailClient.UI.Mail.CommonOperations.SaveAttachment(
                        this,
                        attachment,
                        filename);
                    pasteFilenames.Add(filename);
                }

                if (pasteFilenames.Count > 0)
                {
                    controlAttachments.AddAttachments(pasteFilenames.ToArray());
                    return true;
                }
            }
            else if (AttachmentDataObject.IsAttachmentDataObject(data))
            {
                List<string> pasteFilenames = new List<string>();
                foreach (IAttachment attachment in AttachmentDataObject.GetAttachments(data))
                {
                    string filename = TemporaryFilesManager.GetTemporaryFileName(attachment.Filename, false);
                    UI.Attachments.CommonOperations.SaveAttachment(
                        this,
                        attachment.ParentItem,
                        attachment,
                        filename);
                    pasteFilenames.Add(filename);
                }

                if (pasteFilenames.Count > 0)
                {
                    controlAttachments.AddAttachments(pasteFilenames.ToArray());
                    return true;
                }
            }
            else if (data.GetDataPresent(DataFormats.FileDrop))
            {
                // Dropped files already exist on disk, so their paths are passed on without a
                // temporary copy.
                if (data.GetData(DataFormats.FileDrop) is string[] filenames && filenames.Length > 0)
                {
                    controlAttachments.AddAttachments(filenames);
                    return true;
                }
            }
            else if (FileDataObject.IsFileDataObject(data))
            {
                // File contents that exist only inside the data object are saved to temporary
                // files first.
                string[] filenames = FileDataObject.SaveFilesToTemp(this, data);
                if (filenames.Length > 0)
                {
                    controlAttachments.AddAttachments(filenames);
                    return true;
                }
            }
            else if (FileDataObject.IsFilePromise(data))
            {
                // Promised files arrive later through the callback, and by then the control may
                // have been disposed. The method's result is whatever ReceivePromisedFiles
                // returns.
                return FileDataObject.ReceivePromisedFiles(
                    data,
                    (path) =>
                    {
                        if (IsDisposed)
                            return;

                        controlAttachments.AddAttachments(new[] { path });
                    });
            }
            else if (data.GetDataPresent(DataFormats.Bitmap))
            {
                // The bitmap is disposed after AddImageFromBitmap has written it to a PNG file.
                using (var image = UIUtils.GetImageFromDataObject(data))
                {
                    if (image != null)
                    {
                        AddImageFromBitmap(image, Resources.UI.Controls_base.ClipboardImage);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The name gets a png extension, so "Clipboard image" becomes "Clipboard image.png" inside
        /// a newly created temporary subfolder.
        /// </summary>
        private void AddImageFromBitmap(Image image, string name)
        {
            if (ContactIM == null)
                return;

            string path = System.IO.Path.Combine(TemporaryFilesManager.CreateTemporarySubfolder(),
                System.IO.Path.ChangeExtension(name, "png"));

            UIUtils.SaveImageToFile(image, path, ImageFormat.Png);

            controlAttachments.AddAttachments(new string[] { path });
        }

        private void textMessage_KeyDown(object sender, KeyEventArgs e)
        {
            // The composer's keys go through OnKeyDown: Shift+Enter and Alt+Enter keep a new line.
            OnKeyDown(e);
        }

        /// <summary>
        /// The menu Tag holds the parameters of the right-click that opened the menu, and without
        /// them only the browser's own copy runs. An openimage link is resolved to an image handler
        /// and read inside a progress dialog. An openfiletransfer link uses its host as the
        /// transfer hash and copies the image only once the transfer has been received.
        /// </summary>
        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (menuStripWebBrowser.Tag is not ContextMenuParams parameters)
            {
                webBrowser.Copy();
                return;
            }

            // First check if the image clipboard item should be active
            if (parameters.HasImageContents &&
                       parameters.LinkUrl != null &&
                       parameters.LinkUrl.StartsWith("openimage"))
            {
                IImageHandler handler = ImageHandlerFactory.GetImageHandler(EncodedImageUriToUrl(new Uri(parameters.LinkUrl)));

                if (handler != null)
                {
                    using formProgress dlg = new formProgress(Resources.UI.Controls_base.Copy, (own, worker, ea, cancellationToken) =>
                    {
                        var stream = handler.GetDataStream();
                        if (stream != null)
                        {
                            // The clipboard is set through SafeInvoke on the control's thread, and
                            // the stream is closed after that call returns.
                            this.SafeInvoke(() => CopyToClipboard(stream));
                            stream.Close();
                        }
                    }, true);
                    dlg.ShowDialog();
                }
            }
            else if (parameters.HasImageContents &&
                     parameters.LinkUrl != null &&
                     parameters.LinkUrl.StartsWith("openfiletransfer"))
            {
                string hashFromUri = new Uri(parameters.LinkUrl).Host;
                var foundTransfer = IMManager.Instance.FileTransferManager.GetFileTransfer(hashFromUri);

                if (foundTransfer is { State: IMFileTransfer.FileTransferState.Received })
                {
                    using var fileStream = File.Open(foundTransfer.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    CopyToClipboard(fileStream);
                }
            }
            else
            {
                webBrowser.Copy();
            }
        }

        /// <summary>
        /// If the stream cannot be read as an image because of an IOException, nothing is copied.
        /// An ExternalException from a clipboard held by another process is ignored as well.
        /// </summary>
        private void CopyToClipboard(Stream imageStream)
        {
            Image image;
            try
            {
                image = Image.FromStream(imageStream);
            }
            catch(IOException)
            {
                return;
            }
                
            try
            {
                Clipboard.SetImage(image);
            }
            catch (ExternalException) { } // Clipboard locked
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            webBrowser.Browser.GetMainFrame().SelectAll();
        }

        private void copyLinkAddressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (menuStripWebBrowser.Tag is not ContextMenuParams parameters)
                return;

            string linkUrl = parameters.LinkUrl;

            if (string.IsNullOrEmpty(linkUrl))
                return;

            if (linkUrl.StartsWith("mailto:"))
            {
                linkUrl = linkUrl.Substring("mailto:".Length);
            }
            else if (linkUrl.StartsWith("openimage"))
            {
                linkUrl = EncodedImageUriToUrl(new Uri(linkUrl));
            }
            else if (linkUrl.StartsWith("openfiletransfer"))
            {
                linkUrl = Uri.UnescapeDataString(parameters.SourceUrl.EnsureNotNull());
                if (linkUrl.StartsWith("file:///"))
                {
                    linkUrl = linkUrl.Substring("file:///".Length);
                }
            }

            CommonUIUtils.SetTextToClipboard(linkUrl);
        }

        private async void menuItem_WebBrowser_Delete_Click(object sender, EventArgs e)
        {
            // If the Tag is not an IMMessage, a null id is passed to DeleteMessageAsync.
            var imMessage = menuItem_WebBrowser_Delete.Tag as IMMessage;
            await DeleteMessageAsync(imMessage?.UniqueId);
        }

        private void menuItem_WebBrowser_ReplyInThread_Click(object sender, EventArgs e)
        {
            var imMessage = menuItem_WebBrowser_ReplyInThread.Tag as IMMessage;
            OpenMessageThread(imMessage);
        }

        private void menuItem_WebBrowser_AddReaction_Click(object sender, EventArgs e)
        {
            var imMessage = menuItem_WebBrowser_AddReaction.Tag as IMMessage;
            AddReaction(imMessage);
        }

        private void menuItem_WebBrowser_RemindMe_Click(object sender, EventArgs e)
        {
            var imMessage = menuItem_WebBrowser_AddReaction.Tag as IMMessage;
            RemindMeMessage(imMessage);
        }

        private async void menuItem_WebBrowser_Save_Click(object sender, EventArgs e)
        {
            await SaveMessage(menuItem_WebBrowser_Save.Tag as IIMMessage);
        }

        private void menuItem_WebBrowser_Invite_Click(object sender, EventArgs e)
        {
            // Only contact channels have a member list, so for other channel types nothing opens.
            if (Channel is ContactItem channel)
            {
                new FormChatProperties(channel)
                {
                    StartPosition = FormStartPosition.CenterParent
                }.ShowMembers(this);
            }
        }

        /// <summary>
        /// A deletion of all history, or of this contact's Uin, reloads an empty document. The
        /// scroll handler is attached again for the new document, cached messages are cleared, and
        /// isFirstMessage is set so the next message is rendered as the first one.
        /// </summary>
        private void IMManager_IMHistoryDeleted(object sender, IMHistoryDeletedEventArgs e)
        {
            if (chatProperties == null)
                return;

            if (e.All || e.Uin == ContactIM?.Uin)
            {
                SetDocumentHtml(false);
                AddScrollHandlerToWebBrowser();

                messages.Clear();
                isFirstMessage = true;
            }
        }

        /// <summary>
        /// The event is used only when the handle and browser exist and the account, SpecificUin
        /// and Thread all match this chat. The text update is posted to the UI thread without
        /// waiting.
        /// </summary>
        private void IMManager_IMChatStateChanged(object sender, IMChatStateChangedEventArgs e)
        {
            if (chatProperties == null)
                return;

            if (IsHandleCreated && webBrowser.Browser != null)
            {
                if (((ContactItem)e.Channel).AccountId == Account?.Configuration.ConfigurationUID)
                {
                    if (ContactIM?.SpecificUin == e.ChannelIM.SpecificUin &&
                        e.Thread == Thread)
                    {
                        SafeBeginInvokeLocal(() => UpdateChatStateText(e.NewChatState, e.Contact));
                    }
                }
            }
        }

        /// <summary>
        /// A notification is sent when the state changes, or when Composing repeats with
        /// updateComposing set and more than 2 seconds since the last one. For example, typing at 0
        /// s sends Composing, at 1.5 s sends nothing, and at 2.5 s sends again and resets
        /// lastComposing. Without ContactIM, ownChatState stays unchanged, so a later call tries
        /// again.
        /// </summary>
        private void changeChatState(ChatStateType state)
        {
            TimeSpan diff = lastComposing.HasValue ? DateTime.UtcNow - lastComposing.Value : TimeSpan.Zero;

            bool composing = updateComposing && state == ChatStateType.Composing && diff > TimeSpan.FromSeconds(2);
            if (ownChatState != state || composing)
            {
                if (ContactIM != null)
                {
                    ownChatState = state;

                    IMManager.Instance.SendChatStateChangeNotification(this.Properties.IMAccount, ContactIM, this.Thread, state);

                    if (state == ChatStateType.Composing)
                        lastComposing = DateTime.UtcNow;
                }
            }
        }

        private void stripButton_Send_Click(object sender, EventArgs e)
        {
            Send();
        }

        private void stripButton_CancelEdit_Click(object sender, EventArgs e)
        {
            // Nothing happens unless a message is being edited. Cancelling clears the editor and
            // enables attachments again.
            if (!editingMessageId.IsNullOrEmpty())
            {
                SetVisibility(stripButton_CancelEdit, false);
                editingMessageId = null;

                ClearTextMessage(false);
                controlAttachments.Enabled = true;
                stripButton_Attachment.Enabled = true;
            }
        }

        private void textMessage_Enter(object sender, EventArgs e)
        {
            changeChatState(ChatStateType.Active);
        }

        private void OnMessageComposing()
        {
            changeChatState(ChatStateType.Composing);

            // Restarting the timer makes its interval count from the latest text change.
            timerActivity.Stop();
            timerActivity.Start();
        }

        private void textMessage_Leave(object sender, EventArgs e)
        {
            // The timer is stopped before the change to Inactive so it cannot fire after focus has
            // left.
            timerActivity.Stop();
            changeChatState(ChatStateType.Inactive);
        }

        private void textMessage_TextChanged(object sender, EventArgs e)
        {
            // The cleaned HTML arrives through a callback. On macOS divs become BRs before the
            // comparison, and text equal to TextMessageText is ignored. Text that becomes empty
            // goes back to Active and stops the timer after Composing has been sent.
            textMessage.WebBrowser.GetCleanedInnerHtml((text) =>
            {
                if (OperatingSystem.IsMacOS())
                {
                    text = ReplaceDivsWithBRs(text);
                }

                if (text == TextMessageText)
                    return;

                TextMessageText = text;
                OnMessageComposing();
                if (text == String.Empty)
                {
                    timerActivity.Stop();
                    changeChatState(ChatStateType.Active);
                }
            },
            MailClient.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.HtmlCleanType.ReturnAllText);
        }

        /// <summary>
        /// Attachment and image handling is tried first. Otherwise clipboard text is pasted as
        /// plain text, which drops its formatting. If neither applies, or an exception is
        /// swallowed, e.Mode stays unchanged and the editor pastes in its default way. A null
        /// clipboard object or a null BaseDataObject copy ends the method early.
        /// </summary>
        private void testMessage_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
        {
            try
            {
                IDataObject data = Clipboard.GetDataObject();
                if (data == null)
                    return;

                IDataObject backupDataObject = BaseDataObject.GetClipboardDataObject();
                if (backupDataObject == null)
                    return;

                bool hasText =
                    data.GetDataPresent(DataFormats.Text) ||
                    data.GetDataPresent(DataFormats.OemText) ||
                    data.GetDataPresent(DataFormats.UnicodeText);

                if (pasteDataObject(data))
                {
                    e.Mode = HtmlEditorControl.PasteMode.Handled;
                    return;
                }

                if (hasText && data.GetData(DataFormats.Text, true) is string pasteData &&
                    !string.IsNullOrEmpty(pasteData))
                {
                    textMessage.WebBrowser.PastePlain();
                    e.Mode = HtmlEditorControl.PasteMode.Handled;
                }
            }
            catch (Exception)
            {
            }
        }

        protected static string ReplaceDivsWithBRs(string text)
        {
            // For example, "<div>a</div><div>b</div>" becomes "<br>a<br>b".
            return text.Replace("<div>", "<br>").Replace("</div>", "");
        }

        private void UpdateControlsVisibility()
        {
            // Sending is hidden for chats in the Trash class. For group contacts, canSend is
            // recomputed from the class of the contact found by SpecificUin, falling back to the
            // channel's class.
            bool canSend = CanSendMessage && Channel?.PrivacyClass.Class != StandardContactClass.Trash;

            if (ContactIM is { ContactType: IMContactType.Group })
            {
                 var ownItem =  FindContact(ContactIM.SpecificUin);

                 StandardContactClass? contactClass = ownItem?.PrivacyClass.Class ?? Channel?.PrivacyClass.Class;
                 canSend = contactClass != StandardContactClass.Trash;
            }

            textMessage.Visible = canSend;
        }

        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            // The delegate is queued on the control's thread without waiting, and its parameters
            // are bound through DynamicInvoke.
            this.SafeBeginInvoke(() => methodDelegate.DynamicInvoke(parameters));
        }

        bool IUIDispatcher.CheckAccess() => !this.SafeInvokeRequired();

        /// <summary>
        /// SuppressFlow stops the queued action from capturing the caller's ExecutionContext, such
        /// as its AsyncLocal values.
        /// </summary>
        private void SafeInvokeLocal(Action action)
        {
            using (ExecutionContext.SuppressFlow())
            {
                this.SafeInvoke(action);
            }
        }

        private void SafeBeginInvokeLocal(Action action)
        {
            using (ExecutionContext.SuppressFlow())
            {
                this.SafeBeginInvoke(action);
            }
        }
    }
}
