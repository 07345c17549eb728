/*
 * Carries out the mail actions that the message detail view triggers from its embedded page or
 * menus: marking read, unsubscribing, downloading, removing attachments, deleting, moving,
 * printing, searching and opening related forms. Most handlers take a message id string and
 * resolve it through tryGetMail. They return silently when the id is unknown and otherwise pass
 * the work to shared operation helpers. Results are often mirrored into the rendered page by
 * building calls such as hideAdditionalInfo, showAdditionalInfo or removeAttachment and running
 * them through ExecuteJavaScriptWithTest. Delayed read-marking shares mailsToMarkAsRead,
 * timerMarkRead and markAsReadInterval: markMailAsRead queues entries, startMarkTimer schedules
 * the earliest one, and UpdateMarkInterval reloads the interval from settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using MailClient.HtmlOperations;
using MailClient.Utils.Text;
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Common.Configuration;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.AttachmentControl;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Environment;
using MailClient.Import.Client.Outlook;
using MailClient.Interop;
using MailClient.Mail;
using MailClient.Mail.Citation;
using MailClient.Mail.Mime;
using MailClient.Printing.Mail;
using MailClient.Security.SMime;
using MailClient.Settings;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Templates;
using MailClient.Storage.Storage;
using MailClient.Storage.Storage.Data;
using MailClient.Storage.Storage.Data.Mail;
using MailClient.Storage.Views;
using MailClient.Storage.Mail;
using MailClient.UI.Commands;
using MailClient.UI.Dialogs;
using MailClient.UI.Forms;
using MailClient.UI.Mail;
using MailClient.Widget;
using Xilium.CefGlue;
using Xilium.CefGlue.Common.Handlers;
using Xilium.CefGlue.WindowsForms;
using MailClient.UI.FollowUp;
using MailClient.UI.SnippetSettings;
using MailClient.UI.QuickActions;
using MailClient.Filters;
using MailClient.Common.Resources;
using MailClient.Mail.Lists;
using MailClient.QuickActions;
using MailClient.Mail.Protocols;
using MailClient.Mail.Mathematics;
using MailClient.UI.Categories;
using MailClient.Common.UI.Forms;
using MessageId = MailClient.Mail.MessageId;

namespace MailClient.UI.Controls.ControlMessageDetail
{
    public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable
    {
        #region Helper Methods

        /// <summary>
        /// Decides whether a shown message is marked read now, queued for later, or left alone. It
        /// returns early unless the message is unread and the control is visible. When
        /// markAsReadOnlyCurrent is set, it acts only for currentMessageInfo. Messages in read-only
        /// folders are skipped, whether the folder belongs to the mail itself or to the original
        /// mail behind an S/MIME decoder.
        /// </summary>
        private void markMailAsRead(MessageDisplayInfo mailInfo)
        {
            bool recentRemoved = false;

            try
            {
                if ((mailInfo.IsUnread && this.Visible) == false)
                    return;

                if (markAsReadOnlyCurrent && mailInfo.Equals(currentMessageInfo) == false)
                    return;

                // Captured before the read-only check, so a message in a read-only folder still
                // loses its recent flag in the finally block even though it is not marked read.
                recentRemoved = mailInfo.IsRecent;

                if (((mailInfo.Mail as MailItem)?.Folder?.IsReadOnly ?? false) ||
                    ((mailInfo.Mail as SMimeDecoder)?.OriginalMail as MailItem)?.Folder?.IsReadOnly == true)
                {
                    return;
                }

                // Separate windows use their own setting and mark at once, ignoring MarkInterval
                // and the autoMarkAsRead and AllowAutoMarkAsRead switches.
                if (IsSeparateWindow && Program.Settings.MarkMessagesReadSeparateWindow)
                {
                    mailInfo.MarkAsRead();
                    recentRemoved = false; // already removed
                }
                else if (autoMarkAsRead && AllowAutoMarkAsRead && Program.Settings.MarkMessagesRead)
                {
                    // An interval of 0 marks the message at once. Any other value queues it with
                    // the time it was shown, and startMarkTimer works out the remaining delay from
                    // that time.
                    if (Program.Settings.MarkInterval == 0)
                    {
                        mailInfo.MarkAsRead();
                        recentRemoved = false; // already removed
                    }
                    else
                    {
                        mailsToMarkAsRead[mailInfo] = DateTime.Now;
                        startMarkTimer();
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                // Runs after the early returns that follow the capture above and after an
                // ObjectDisposedException. Errors while removing the flag are swallowed so they
                // cannot escape the finally block.
                if (recentRemoved)
                {
                    try
                    {
                        mailInfo.RemoveRecentFlag();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Finds the earliest queued start time and sets timerMarkRead to fire when that message
        /// has waited markAsReadInterval. Example: with an interval of 5000 ms and the earliest
        /// entry queued 2000 ms ago, the timer is set to 3000 ms. If 6000 ms have passed, the
        /// result is -1000 and proceedMarkAsRead runs at once instead. With an empty queue, min
        /// stays DateTime.MaxValue and the timer is only stopped.
        /// </summary>
        private void startMarkTimer()
        {
            var min = DateTime.MaxValue;

            foreach (var pair in mailsToMarkAsRead)
            {
                if (pair.Value < min)
                {
                    min = pair.Value;
                }
            }

            this.timerMarkRead.Stop();

            // Only the current message's folder is checked. When it is read-only, the timer stays
            // stopped and every queued entry keeps waiting.
            var folder = (this.currentMessageInfo?.Mail as MailItem)?.Folder;

            if (min != DateTime.MaxValue)
            {
                if (folder?.IsReadOnly != true)
                {
                    // Elapsed milliseconds are truncated to int before being subtracted from the
                    // interval.
                    int interval = this.markAsReadInterval - (int) ((DateTime.Now - min).TotalMilliseconds);

                    if (interval > 0)
                    {
                        this.timerMarkRead.Interval = interval;
                        this.timerMarkRead.Start();
                    }
                    else
                    {
                        this.proceedMarkAsRead();
                    }
                }
            }
        }

        /// <summary>
        /// Sends a read receipt from the default local account, using the send-immediately setting,
        /// then hides the receipt prompt for that message in the page. The id is JavaScript-encoded
        /// because it is placed inside a quoted script argument. If sending throws
        /// ArgumentException, the hide call is skipped, so the prompt stays visible and a warning
        /// is shown.
        /// </summary>
        internal void sendReadReceipt(MailItem message, string messageId)
        {
            try
            {
                BaseCommonOperations.SendReadReceipt(message, Program.AccountManager.DefaultLocalAccount,
                    Resources.Mail_base.ThisIsAReceiptForTheMailFullText, Program.Settings.SendImmediately);

                ExecuteJavaScriptWithTest("hideAdditionalInfo('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false) + "', 'info_receipt');");
            }
            catch (ArgumentException ex)
            {
                MailClient.Common.UI.MessageBox.Show(this, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reads an unsubscribe URI from the message headers through ListUnsubscribeHelper. After
        /// the user confirms, it either composes an unsubscribe mail (mailto) or opens the link in
        /// a browser (http or https). The prompt names the list by its list id when one is found,
        /// otherwise by the sender. leaveMode switches to the leave-group wording. Any other scheme
        /// throws NotSupportedException, and a message with no usable URI gets an error box.
        /// </summary>
        internal void Unsubscribe(MailItem message)
        {
            Uri uri;
            bool leaveMode;
            if (ListUnsubscribeHelper.TryGetListUnsubscribeUri(message.Headers, out uri, out leaveMode))
            {
                string displayName;
                ListId listId;

                if (ListUnsubscribeHelper.TryGetListId(message.Headers, out listId))
                {
                    displayName = listId.ToShortString();
                }
                else
                {
                    displayName = message.Envelope.From.ToShortString();
                }

                string question;
                string title;

                if (leaveMode)
                {
                    question = string.Format(Resources.UI.Controls_base.LeaveGoogleGroupQuestion, displayName);
                    title = Resources.UI.Controls_base.LeaveGoogleGroup;
                }
                else
                {
                    question = string.Format(Resources.UI.Controls_base.UnsubscribeQuestion, displayName);
                    title = Resources.UI.Controls_base.UnsubscribeFromList;
                }

                if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                {
                    // mailto
                    if (MailClient.Common.UI.MessageBox.Show(DialogOwner ?? ParentForm, question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // email composer
                        var mailAccount = AccountUtils.GetMailAccount(message) ?? Program.AccountManager.DefaultLocalAccount;

                        try
                        {
                            // The scheme has already been matched as mailto, so Substring(7) drops
                            // the seven-character "mailto:" prefix and the parser gets only the
                            // address and query part.
                            MailtoUriParser mailtoUri = new MailtoUriParser(uri.AbsoluteUri.Substring(7));

                            var to = mailtoUri.GetValidToAddresses();

                            // With no valid recipient, nothing is composed and the user gets no
                            // further message.
                            if (to.Count == 0)
                                return;

                            var defaultFrom = mailAccount.MailConfiguration.EmailAddress;
                            // The unsubscribe mail has an empty UTF-8 plain-text body. Its subject
                            // comes from the URI, or is empty when the URI has none.
                            MailComposer.MimePart body = new MailComposer.MimePart(Stream.Null)
                            {
                                ContentTransferEncoding = ContentTransferEncoding.None,
                                MediaType = "text/plain",
                                CharSet = "utf-8",
                            };

                            // The account's own address fills the three address slots after the
                            // subject. The recipients come from the URI, and the other address and
                            // id collections are left empty.
                            var composer = new MailComposer(new MailEnvelope(DateTime.Now, mailtoUri.Subject ?? string.Empty,
                                defaultFrom, defaultFrom, defaultFrom, new MailAddressCollection(to), new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId()), body);

                            var mail = new MailItem(composer, mailAccount.Configuration.ConfigurationUID,
                                DateTime.UtcNow, null, null, null, message.Classification);

                            // The mail is placed in the account's Outbox. It is sent right away
                            // only when SendImmediately is on; otherwise it stays queued there.
                            mailAccount.GetSpecialFolder(SpecialFolderType.Outbox, true).MailItems.Add(mail);

                            if (Program.Settings.SendImmediately)
                            {
                                mailAccount.Send();
                            }
                        }
                        catch (UriFormatException)
                        {
                            // invalid unsubscribe link
                        }
                    }
                }
                else if (uri.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase) || uri.Scheme.Equals("https", StringComparison.InvariantCultureIgnoreCase))
                {
                    // http, https
                    if (MailClient.Common.UI.MessageBox.Show(DialogOwner ?? ParentForm, question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        UIUtils.OpenUrl(uri.AbsoluteUri);
                    }
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            else
            {
                MailClient.Common.UI.MessageBox.Show(DialogOwner, Resources.UI.Controls_base.UnableToUnsubscribeDetail, Resources.UI.Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the Downloaded flag before trying to restore the account's connection, so the flag
        /// stays set even when the attempt fails. On success, both download prompts are hidden and
        /// the browser is blanked before refresh(false) renders the message again. If the message
        /// is null, the account is unknown or the reconnect fails, the download prompt is replaced
        /// by the "next time" notice.
        /// </summary>
        internal void downloadMessage(MailItem message, string messageId)
        {
            if (message != null)
            {
                message.Flags |= MailFlags.Downloaded;
                IAccount account = Program.AccountManager.GetAccountById(message.AccountId);
                if (account != null && AccountUtils.RestoreBrokenConnection(account))
                {
                    ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_message')");
                    ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_next_time')");

                    webBrowser.Load("about:blank");
                    refresh(false);
                    return;
                }
            }

            ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_message')");
            ExecuteJavaScriptWithTest("showAdditionalInfo('" + messageId + "', 'info_download_next_time')");
        }

        /// <summary>
        /// Rebuilds the cryptographic info script for the decoder and runs it in the page. If the
        /// message is still tracked, it then shows the public key import hint for it.
        /// </summary>
        private void refreshCryptoInfo(ICryptographicDecoder decoder, string messageId)
        {
            string cryptoJS = BaseCommonOperations.GetCryptoJS(decoder, messageId, true);

            ExecuteJavaScriptWithTestAssert(cryptoJS);

            MailDisplayInfo info;
            if (tryGetMail(messageId, out info))
            {
                ShowPublicKeyImportHint(info, messageId);
            }
        }

        /// <summary>
        /// Expects a semicolon-separated list whose first entry begins with the message id followed
        /// by '/'. Example: "m1/a;m1/b" gives messageId "m1", and each whole entry ("m1/a", "m1/b")
        /// is passed as the attachment id to removeAttachment. Only the first entry's prefix is
        /// used to find the message, and only stored MailItems are processed.
        /// </summary>
        private void removeAttachments(string attachmentIds)
        {
            if (string.IsNullOrEmpty(attachmentIds))
                return;

            string[] attachments = attachmentIds.Split(';');

            if ((attachments.Length == 0))
                return;

            int separator = attachments[0].IndexOf("/", StringComparison.Ordinal);
            var messageId = attachments[0].Substring(0, separator);

            MailDisplayInfo info;

            if (!tryGetMail(messageId, out info) || !(info.Mail is MailItem))
                return;

            bool ret = false;

            // The edit confirmation runs on the UI thread through SafeInvoke. A refusal is carried
            // out in ret, and the method stops before the page or the store is touched.
            Marshalling.SafeInvoke(this, () =>
            {
                if (!this.AskMailEdit())
                    ret = true;
            });
            if (ret)
                return;

            // The attachments are removed from the page first. The isLoaded guard keeps the script
            // from running on a page that has not finished loading.
            StringBuilder js = StringBuilderCache.Acquire();
            js.Append("if (typeof(isLoaded) !== 'undefined') {");

            foreach (string attachmentId in attachments)
            {
                js.Append($"removeAttachment('{messageId}', '{attachmentId}'); ");
            }

            js.Append("}");

            ExecuteJavaScriptWithTestAssert(StringBuilderCache.GetStringAndRelease(js));

            try
            {
                // The actual removal runs inside a long operation. BaseCommonOperations returns a
                // replacement mail, which ReplaceMail swaps in before the view is refreshed.
                var attachmentList = getAttachmentsFromAttachmentIds(attachmentIds);

                FormLongOperation.InitOperation(Resources.UI.Forms.RemovingAttachments, cancellationToken =>
                {
                    var replacement = BaseCommonOperations.RemoveAttachments(info.MailItem, attachmentList, cancellationToken);

                    // The refresh, showing the mail kept in place of the old one, is posted to the
                    // UI thread because this callback runs inside the long operation.
                    Marshalling.SafeBeginInvoke(this, () => { ReplaceMail(info.MailItem, replacement); refresh(false); });
                });
            }
            catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationError)
            {
                // Errors from the long operation arrive wrapped in TargetInvocationException, so
                // the filters test the inner exception.
                MailClient.Common.UI.MessageBox.Show(operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is NotDownloadedException notdownloaded)
            {
                // Records that the message content is not downloaded before reporting the error.
                info.NotDownloaded = true;
                MailClient.Common.UI.MessageBox.Show(notdownloaded.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Deletes one stored message after resolving it, requiring a MailItem and passing the
        /// AllowDeleteMails check. It then builds a move-to-trash command that honors the
        /// mark-read-on-trash setting and sets up undo where possible.
        /// </summary>
        private void delete(string messageId)
        {
            MailDisplayInfo info;

            if (!tryGetMail(messageId, out info))
                return;

            if (info.MailItem == null)
                return;

            var mailitems = new List<MailItem>() { info.MailItem };
            if (!UIUtils.AllowDeleteMails(mailitems, false))
                return;

            try
            {
                // The exception filter accepts an OperationException whether it is thrown directly
                // or wrapped in TargetInvocationException.
                BaseMoveToTrashCommandFactory.Create(mailitems, true, false, Program.Settings.MarkMessagesReadMovedToTrash, Program.LongOperationService, true, null).SetUndoIfPossibleAndExecute();
            }
            catch (Exception ex) when ((((ex as TargetInvocationException)?.InnerException) ?? ex) is OperationException operationError)
            {
                MailClient.Common.UI.MessageBox.Show(operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Opens the print preview for just this message, through the private overload that targets
        /// its frame.
        /// </summary>
        private void print(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                Print(info.Mail, messageId, showUi: true, printPreview: true);
            }
        }

        /// <summary>
        /// These wrappers each pass a message id and a fixed action type to PerformMailAction.
        /// </summary>
        private void reply(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.Reply);
        }

        private void replyAll(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.ReplyAll);
        }

        private void forward(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.Forward);
        }

        private void forwardAsOriginal(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.ForwardAsOriginal);
        }

        private void Resend(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.Resend);
        }

        private void forwardAsAttachment(string messageId)
        {
            PerformMailAction(messageId, CommonOperations.MailActionType.ForwardAsAttachment);
        }

        /// <summary>
        /// Sets the Read bit directly on the stored item. Messages without a MailItem are ignored,
        /// and the same holds for markAsUnread below.
        /// </summary>
        private void markAsRead(string messageId)
        {
            if (tryGetMail(messageId, out var info) && info.MailItem != null)
            {
                info.MailItem.Flags |= MailFlags.Read;
            }
        }

        private void markAsUnread(string messageId)
        {
            if (tryGetMail(messageId, out var info) && info.MailItem != null)
            {
                info.MailItem.Flags &= ~MailFlags.Read;
            }
        }

        /// <summary>
        /// Shows the source of info.OriginalMail rather than info.Mail. When CreateMailSourceView
        /// returns null, nothing is shown.
        /// </summary>
        private void viewSource(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                formSource.CreateMailSourceView(info.OriginalMail)?.Show();
            }
        }

        private void viewHeader(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                formSource.CreateMailHeaderView(info.OriginalMail)?.Show();
            }
        }

        /// <summary>
        /// Shows properties for the stored MailItem when there is one, otherwise for OriginalMail.
        /// Each form is disposed when its modal dialog closes.
        /// </summary>
        private void viewProperties(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                if (info.MailItem != null)
                {
                    using (var frm = new FormMessageProperties(info.MailItem))
                    {
                        frm.ShowDialog(GetDialogOwner());
                    }
                }
                else
                {
                    using (var frm = new FormMessageProperties(info.OriginalMail))
                    {
                        frm.ShowDialog(GetDialogOwner());
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the flagged state of the stored item on each call.
        /// </summary>
        private void followUp(string messageId)
        {
            if (tryGetMail(messageId, out var info) && info.MailItem != null)
            {
                info.MailItem.Flagged = !info.MailItem.Flagged;
            }
        }

        /// <summary>
        /// Opens an event form in the default calendar of the account that owns the mail. It falls
        /// back to the default local account when there is no MailItem or no matching account.
        /// Nothing happens when no calendar folder is found; createTask below works the same way
        /// with the task folder.
        /// </summary>
        private void createMeeting(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                Folder folder = UIUtils.GetDefaultFolderCalendar((info.MailItem != null ? AccountUtils.GetMailAccount(info.MailItem) : null) ?? Program.AccountManager.DefaultLocalAccount);
                if (folder != null)
                {
                    formEvent.ShowEventForm(folder, info.Mail);
                }
            }
        }

        private void createTask(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                Folder folder = UIUtils.GetDefaultFolderTask((info.MailItem != null ? AccountUtils.GetMailAccount(info.MailItem) : null) ?? Program.AccountManager.DefaultLocalAccount);
                if (folder != null)
                {
                    formTask.ShowTaskForm(folder, info.Mail);
                }
            }
        }

        /// <summary>
        /// Saves OriginalMail, not the displayed Mail, through the shared save dialog.
        /// </summary>
        private void saveas(string messageId)
        {
            if (tryGetMail(messageId, out var info))
            {
                CommonOperations.SaveAs(GetDialogOwner(), info.OriginalMail, false);
            }
        }

        /// <summary>
        /// With no target given, asks the user for a folder, starting at the last selected mail
        /// folder. Cancelling or picking nothing leaves targetFolder null, so nothing happens.
        /// </summary>
        private void moveOrCopyToFolder(string messageId, bool move, Folder targetFolder = null)
        {
            if (tryGetMail(messageId, out var info) && info.MailItem != null)
            {
                if (targetFolder == null)
                {
                    using (var frm = new formSelectFolder(formSelectFolder.LastSelectedMailFolder, FolderType.Mail, false, false))
                    {
                        if (frm.ShowDialog(GetDialogOwner()) == DialogResult.OK && frm.SelectedFolder != null)
                        {
                            targetFolder = frm.SelectedFolder;
                        }
                    }
                }

                if (targetFolder != null)
                {
                    try
                    {
                        if (move == true)
                        {
                            // The target is added to the move history before the operation starts.
                            // Inside the operation, the read-marking rules for the target folder
                            // are applied before the mail is moved.
                            Program.MoveToFolderHistory.AddOrMoveToTop(FolderType.Mail, targetFolder);
                            FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken =>
                            {
                                BaseCommonOperations.MarkAsReadIfNecessary(Program.AccountManager, new[] { info.MailItem }, targetFolder, Program.Settings);
                                info.MailItem.Folder.MailItems.Move(info.MailItem, targetFolder, cancellationToken);
                            });
                        }
                        else
                        {
                            // A copy records the target in its own copy history and leaves the
                            // read state untouched.
                            Program.CopyToFolderHistory.AddOrMoveToTop(FolderType.Mail, targetFolder);
                            FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken =>
                            {
                                info.MailItem.Folder.MailItems.Copy(info.MailItem, targetFolder, cancellationToken);
                            });
                        }
                    }
                    catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationError)
                    {
                        MailClient.Common.UI.MessageBox.Show(operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void MoveToJunk(string messageId, MoveToSpamCommand.MoveToSpamType type)
        {
            if (tryGetMail(messageId, out var info) && info.MailItem != null)
            {
                CommonOperations.MoveToSpam(new[] { info.MailItem }, type);
            }
        }

        /// <summary>
        /// Works on contextMenuMailItem rather than a message id, and does nothing when no item is
        /// set.
        /// </summary>
        private void MoveToArchive()
        {
            if (this.contextMenuMailItem == null)
                return;

            CommonOperations.MoveToArchive(new[] { this.contextMenuMailItem });
        }

        /// <summary>
        /// Resolves the id and passes the mail to the overload below; an unknown id is ignored.
        /// </summary>
        internal void PerformMailAction(string messageId, CommonOperations.MailActionType action, params object[] additionalParameters)
        {
            if (tryGetMail(messageId, out var info))
            {
                PerformMailAction(info.Mail, action, additionalParameters);
            }
        }

        /// <summary>
        /// After the shared action completes, closes the hosting form when the setting is on and
        /// the view is in a separate window. This applies to every action type routed here, not
        /// only replies.
        /// </summary>
        internal async void PerformMailAction(IMail mail, CommonOperations.MailActionType action, params object[] additionalParameters)
        {
            await CommonOperations.PerformMailActionAsync(new List<IMail>() { mail }, action, ParentForm, null, null, true, additionalParameters);

            if (Program.Settings.CloseOriginalMessageOnReply && IsSeparateWindow && ParentForm != null)
            {
                ParentForm.Close();
            }
        }

        /// <summary>
        /// Stores the texts to highlight once the page loads, or clears them when the sequence is
        /// empty. The stored delegate returns the same enumerable, so a lazy sequence is enumerated
        /// again when it is used.
        /// </summary>
        public void HighlightText(IEnumerable<string> texts, bool exact)
        {
            if (texts.Any())
            {
                afterLoadSearchTextAction = () => texts;
                afterLoadSearchExact = exact;
            }
            else
            {
                afterLoadSearchTextAction = null;
            }

            // When the page is already loaded, the highlight is applied at once to every frame
            // that defines getHighlightor. Each text is JavaScript-encoded, and the flag is
            // lowercased to "true" or "false" for the script.
            if (this.htmlLoaded)
            {
                var js = new StringBuilder();

                CefWebBrowserEx.GenerateJSArray(js, texts.Select(a => JsUtils.JavaScriptStringEncodeNoXmlEmbed(a, false)).ToList());

                this.ExecuteJavaScriptWithTest($"for (var i = 0; i < window.frames.length; i++) if (window.frames[i].getHighlightor) window.frames[i].getHighlightor([], true).apply(null, {js.ToString()}, {exact.ToString().ToLower()})");
            }
        }

        /// <summary>
        /// Converts the setting from seconds to milliseconds; for example, 3 becomes 3000. A value
        /// of zero or less stops the timer, and proceedMarkAsRead then runs in either case.
        /// </summary>
        public void UpdateMarkInterval()
        {
            this.markAsReadInterval = Program.Settings.MarkInterval * 1000;

            if (this.markAsReadInterval <= 0)
            {
                this.timerMarkRead.Stop();
            }
            else
            {
                startMarkTimer();
            }

            proceedMarkAsRead();
        }

        /// <summary>
        /// Prints every displayed message with the focused one selected, skipping entries whose
        /// Mail is null. Conversation layout is used only when conversations are on and more than
        /// one message is shown.
        /// </summary>
        public void Print(bool showUi, bool printPreview)
        {
            MessageDisplayInfo info = GetFocusedMessage();

            if (allMessages.Count > 0)
            {
                MailPrinter.PrintMultipleWithSelected(GetDialogOwner(), allMessages.Select(m => m.Mail).Where(m => m != null).Cast<IMail>().ToList(), printPreview, info?.Mail, Program.InMemoryTranslationCache.GetIsInMemoryTranslated(info?.MailEnvelope.MessageId.Id), webBrowser, null, useConversations: this.useConversations && this.allMessages.Count > 1);
            }
        }

        /// <summary>
        /// Prints a single mail and passes its in-memory translation state and the frame matching
        /// the message id.
        /// </summary>
        private void Print(IMail mail, string messageId, bool showUi, bool printPreview)
        {
            if (allMessages.Count > 0)
            {
                var info = Program.InMemoryTranslationCache.GetIsInMemoryTranslated(GetMailId(mail));
                MailPrinter.PrintWithSelected(GetDialogOwner(), mail, printPreview, info, webBrowser, getFrameByMessageId(messageId));
            }
        }

        /// <summary>
        /// Returns null when nothing is shown and the single message when only one is shown.
        /// Otherwise it maps the URL of the browser's focused frame to a message id and looks it up
        /// in displayedMessages; with no focused frame or no match, it returns null.
        /// </summary>
        public MessageDisplayInfo GetFocusedMessage()
        {
            if (allMessages.Count == 0)
            {
                return null;
            }
            if (allMessages.Count == 1)
            {
                return allMessages[0];
            }
            if (webBrowser.Browser != null)
            {
                var url = webBrowser.Browser.GetFocusedFrame()?.Url;
                if (url != null)
                {
                    var mailId = getMessageIdFromUrl(url);
                    if (!string.IsNullOrEmpty(mailId) && displayedMessages.TryGetValue(mailId, out var focusedMessage))
                    {
                        return focusedMessage;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The typeof guard makes this a no-op on pages that do not define scrollToNextView.
        /// </summary>
        public void ScrollToNextView()
        {
            ExecuteJavaScriptWithTest("if (typeof(scrollToNextView) !== 'undefined') scrollToNextView();");
        }

        /// <summary>
        /// Runs a modal search dialog that drives the browser host's find function with identifier
        /// 0. A text change starts a new search, or stops finding when the text is empty. Next and
        /// Previous continue the search in either direction. Each handler gets the host in a using
        /// block so it is disposed after every call.
        /// </summary>
        public void Find()
        {
            using (var form = new FormWebBrowserSearch())
            {
                form.SearchChanged += (sender, e) =>
                {
                    if (this.WebBrowser.Browser != null)
                    {
                        using (var host = this.WebBrowser.Browser.GetHost())
                        {
                            if (string.IsNullOrEmpty(form.SearchText))
                            {
                                host.StopFinding(true);
                            }
                            else
                            {
                                host.Find(0, form.SearchText, forward: true, form.MatchCase, findNext: false);
                            }
                        }
                    }

                    // Brings the search form back to the front after each change of the search
                    // text.
                    form.Activate();
                };
                form.NextClick += (sender, e) =>
                {
                    if (this.WebBrowser.Browser != null)
                    {
                        using (var host = this.WebBrowser.Browser.GetHost())
                        {
                            host.Find(0, form.SearchText, forward: true, form.MatchCase, findNext: true);
                        }
                    }
                };
                form.PreviousClick += (sender, e) =>
                {
                    if (this.WebBrowser.Browser != null)
                    {
                        using (var host = this.WebBrowser.Browser.GetHost())
                        {
                            host.Find(0, form.SearchText, forward: false, form.MatchCase, findNext: true);
                        }
                    }
                };
                form.ShowDialog();
            }

            // Once the dialog closes, find highlighting is cleared, provided the browser still
            // exists.
            if (this.WebBrowser.Browser != null)
            {
                using (var host = this.WebBrowser.Browser.GetHost())
                {
                    host.StopFinding(true);
                }
            }
        }
        #endregion
    }
}
