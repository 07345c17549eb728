/*
 * Keeps a chat view's HTML message page and its event wiring in step with the chat's state.
 * SetDocumentHtml writes an empty page skeleton with hidden placeholders (loading banner, error
 * box, older/later links, typing notice, new-message popup). Message-collection changes are queued
 * one item at a time onto the UI thread for ProcessIMMessage. Theme and color changes rewrite the
 * style blocks in both the message browser and the composer browser. Dispose undoes the event
 * subscriptions on shared singletons and releases the view, clients, tokens and helpers the
 * control owns.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using MailClient.Abstractions.Http;
using MailClient.Abstractions.IO;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Collections;
using MailClient.Common.Paths;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Extensions;
using MailClient.Common.UI.Resources;
using MailClient.Common.UI.Themes;
using MailClient.Contact;
using MailClient.DataProvider.Contacts;
using MailClient.DataProvider.IM;
using MailClient.FileSystem;
using MailClient.HtmlConversion;
using MailClient.HtmlOperations;
using MailClient.IM;
using MailClient.Importing;
using MailClient.Logging;
using MailClient.Net;
using MailClient.Net.IO;
using MailClient.Net.Online;
using MailClient.Resources.UI;
using MailClient.Run;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Contact.Data;
using MailClient.Storage.Customize.Schedule.Data;
using MailClient.Storage.Data.KeyValueStore;
using MailClient.Storage.Episerver;
using MailClient.Storage.IM;
using MailClient.Storage.IM.Query;
using MailClient.Storage.Query;
using MailClient.Storage.Schedule.Data;
using MailClient.Storage.Schedule.Data.Sqlite;
using MailClient.Storage.Views;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Controls;
using MailClient.UI.Controls.Autocomplete.WindowPopups;
using MailClient.UI.Controls.Chat.Extensibility;
using MailClient.UI.Controls.Chat.Extensibility.Buttons;
using MailClient.UI.Controls.Chat.Extensibility.ContextMenu;
using MailClient.UI.Controls.Chat.Extensibility.HtmlContents;
using MailClient.UI.Controls.Chat.Extensibility.Popups;
using MailClient.UI.Controls.Chat.Handlers;
using MailClient.UI.Controls.Emoticons;
using MailClient.UI.Extensions;
using MailClient.UI.Extensions.ConferenceCalls;
using MailClient.UI.Widget.Extensibility;
using MailClient.Utils;
using MailClient.Utils.Text;
using MailClient.Utils.Threading;
using MailClient.Media.UI;
using MailClient.Settings;
using MailClient.Sounds.UI;

namespace MailClient.UI.Controls.Chat 
{
    public partial class ControlChat : UserControl, IUIDispatcher
    {
        /// <summary>
        /// Builds the condition for one thread: the user query must match, the message must belong
        /// to the thread or be the thread's root (unique id equal to thread), and it must be a
        /// Call, Image or File message unless it is that root. A root message passes both OR groups
        /// through its unique id, while a reply passes only if it is one of those three types.
        /// </summary>
        private QueryCondition GetThreadRepliesQuery(ContactIM im, string thread)
        {
            var userQuery = GetUserQuery(im);
            var languageQuery = BooleanQuery.MatchAll(userQuery,
                BooleanQuery.MatchAny(new ThreadQuery(thread), new UniqueIdQuery<string>(thread)),
                BooleanQuery.MatchAny(new MessageTypeQuery(MessageType.Call), new MessageTypeQuery(MessageType.Image),
                    new MessageTypeQuery(MessageType.File), new UniqueIdQuery<string>(thread)));
            return languageQuery;
        }

        /// <summary>
        /// Scopes queries to one conversation by pairing the account's IM type with the contact's
        /// oid.
        /// </summary>
        private UserQuery GetUserQuery(ContactIM im)
        {
            string contactOid = im.ContactOid;
            return new UserQuery(im.IMType, contactOid);
        }

        private void ChatMessagesView_CollectionChanged(
            object sender, NotifyCollectionChangedEventArgs<IMMessage> e)
        {
            // Until chatProperties is set, changes are dropped rather than queued, so nothing is
            // processed before a chat is attached.
            if (chatProperties == null)
            {
                return;
            }
            // Suppressing flow keeps the raising thread's execution context, such as AsyncLocal
            // values, out of the queued callbacks; the using block restores flow on this same
            // thread.
            using (ExecutionContext.SuppressFlow())
            {
                // Only Add and Remove are handled; Replace, Move and Reset raise nothing here.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Remove:
                        // Removed items go to the same ProcessIMMessage as added ones, and a null
                        // OldItems is treated as an empty list.
                        foreach (var item in e.OldItems ?? Enumerable.Empty<IMMessage>())
                        {
                            // Each message is queued as its own UI callback; the foreach variable
                            // is fresh per iteration, so every lambda captures its own item.
                            this.SafeBeginInvokeNoCheck(() => ProcessIMMessage(item));
                        }
                        break;

                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems ?? Enumerable.Empty<IMMessage>())
                        {
                            this.SafeBeginInvokeNoCheck(() => ProcessIMMessage(item));
                        }
                        break;
                }
            }
        }

        private void AddScrollHandlerToWebBrowser()
        {
            this.webBrowser.ExecuteJavaScript("addScrollHandler()");
        }

        protected override void Dispose(bool disposing)
        {
            // Runtime cleanup is skipped in the designer, where these subscriptions and resources
            // are not set up.
            if (!UIUtils.DesignMode && disposing)
            {
                // The handler is detached before the view is disposed so that no collection event
                // can reach this control while the view is torn down.
                if (this.chatMessagesView != null)
                {
                    chatMessagesView.CollectionChanged -= ChatMessagesView_CollectionChanged;
                    chatMessagesView.Dispose();
                    chatMessagesView = null;
                }

                // IMManager, ThemeManager, Settings and SystemEvents live longer than this
                // control, so every handler added to them is removed here to stop them holding and
                // calling a disposed control.
                ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;
                SystemEvents.TimeChanged -= this.SystemEvents_TimeChanged;
                Program.Settings.ValueStored -= Settings_ValueStored;
                IMManager.Instance.IMHistoryDeleted -= IMManager_IMHistoryDeleted;
                IMManager.Instance.IMChatStateChanged -= IMManager_IMChatStateChanged;
                IMManager.Instance.IMMessageSent -= IMManager_IMMessageSent;
                IMManager.Instance.IMMessagesReceived -= IMManager_IMMessagesReceived;
                IMManager.Instance.LastReadChanged -= IMManager_LastReadChanged;
                IMManager.Instance.FileTransferManager.TransferAdded -= FileTransferManager_TransferAdded;
                IMManager.Instance.FileTransferManager.TransferProgressChanged -= FileTransferManager_TransferProgressChanged;
                IMManager.Instance.FileTransferManager.TransferCompleted -= FileTransferManager_TransferCompleted;
                IMManager.Instance.FileTransferManager.TransferDeclined -= FileTransferManager_TransferDeclined;
                IMManager.Instance.FileTransferManager.TransferError -= FileTransferManager_TransferError;
                IMManager.Instance.FileTransferManager.TransferCanceled -= FileTransferManager_TransferCanceled;

                // chatProperties may never have been assigned, so the account is read with a null
                // check before its handlers are removed.
                IIMAccount imAccount = this.chatProperties?.IMAccount;
                if (imAccount != null)
                {
                    imAccount.ArchiveMessagesLoaded -= IMAccount_ArchiveMessagesLoaded;
                    imAccount.OnlineChanged -= IMAccount_OnlineChanged;
                }

                // Avatars this control registered with the image protocol are removed by name so
                // they do not outlive the chat.
                foreach (string availableAvatar in availableAvatars)
                {
                    InternetProtocol.ImageProtocol.RemoveImageIfExists(availableAvatar);
                }

                // The composer's drag, drop and emoticon handlers are detached under the same
                // non-null check as the web client.
                if (webClient != null)
                {
                    this.textMessage.WebBrowser.DragDrop -= controlBody_DragDrop;
                    this.textMessage.WebBrowser.DragEnter -= controlBody_DragEnter;
                    this.textMessage.stripButton_Emoticons.ItemSelected -= StripButton_Emoticons_ItemSelected;
                    this.webClient.DownloadFileCompleted -= WebClient_DownloadFileCompleted;
                    this.webClient.Dispose();
                    this.webClient = null;
                }

                // Cancels any work still tied to the control's token before the token source is
                // disposed.
                this.tokenSource.CancelSafelyAndDispose();

                this.historyProvider?.Dispose();

                this.atMentionPopupHelper.DefaultSuggestions -= GetDefaultContactSuggestions;
                this.hashChannelPopupHelper.DefaultSuggestions -= GetDefaultChannelSuggestions;

                this.CancelLastMessageUpdate();

                this.balloonManager?.Dispose();
                this.tooltipManager?.Dispose();
                this.textMessageDebouncer.Dispose();
            }

            // Designer-created components are disposed whenever disposing is true, including in
            // design mode.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
                
            base.Dispose(disposing);
        }

        // ################# Events #################
        #region Events 
        #region Web control events
        #region Drag and drop support
        // ########################################## DRAG AND DROP EVENTS ##########################################
        private void controlBody_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are ignored while the attachment control is itself the drag source, or when
            // this chat type takes no attachments.
            if (controlAttachments.Dragging || !SupportsAttachments)
            {
                return;
            }

            // A file drop is passed on only when its payload is a string array of paths; any other
            // format is offered to the attachment control, and if it accepts it the effect is set
            // to None.
            if (e.Data.GetDataPresent("FileDrop"))
            {
                if (e.Data.GetData("FileDrop") is string[])
                {
                    controlAttachments.PasteFromDataObject(e.Data);
                }
            }
            else if (controlAttachments.PasteFromDataObject(e.Data))
            {
                // handled
                e.Effect = DragDropEffects.None;
            }
        }

        private void controlBody_DragEnter(object sender, DragEventArgs e)
        {
            // Without attachment support the drag keeps its default effect, so the composer does
            // not show a drop cursor for files.
            if (!SupportsAttachments) return;

            controlAttachments.OnDragEnterFromControl(e);
        }
        #endregion
        #endregion 
        
        // ########################################## OVERRIDES ##########################################
        #region User control overrides
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            // Both browsers get their theme CSS again: the message page's style block has id
            // theme_related, written by SetDocumentHtml, and the composer's block has id
            // chat_theme.
            base.OnBackColorChanged(e);
            UpdateControlStyles(this.webBrowser, "theme_related", GetThemeStyle());
            UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", GetComposerThemeStyle());
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            UpdateControlStyles(this.webBrowser, "theme_related", GetThemeStyle());
            UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", GetComposerThemeStyle());
        }
        #endregion
        #region Theme manager events
        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            UpdateControlStyles(this.webBrowser, "theme_related", GetThemeStyle());
            UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", GetComposerThemeStyle());

            var theme = ThemeManager.Instance.GetActiveTheme(this);
            // A thread view in a dark theme uses the sidebar's start color; every other case uses
            // the form background, for both the layout panel and the control.
            var color = IsThread && theme.IsDarkTheme ? theme.SidebarMaximizedBackgroundStart : theme.FormBackground;
            tableLayoutPanel.BackColor = color;

            // The suffixes are opposite for the two thumb icons: dark theme gives thumb-up
            // "_inverted" and thumb-down "", light theme gives the reverse.
            var thumbUpHoveredColorString = theme.IsDarkTheme ? "_inverted" : "";
            var thumbDownHoveredColorString = theme.IsDarkTheme ? "" : "_inverted";
            this.BackColor = color;
            // With a chat attached, the page's hover-menu script gets the new icon suffixes;
            // without one, only the body text color is set to the theme's foreground.
            if (this.chatProperties != null)
            {
                webBrowser.ExecuteJavaScript($"updateHoverMenuTheme('{thumbUpHoveredColorString}', '{thumbDownHoveredColorString}')");
            }
            else
            {
                webBrowser.ExecuteJavaScript($"document.body.style.color = \"{theme.FormForeground.ToHtml()}\"");
            }
        }
        #endregion

        #region Global events
        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // update the time depending on new timezone of PC - do not refresh if loading not finished not to interrupt initial loading
            if (!loadingFinished) return;
            RefreshDatesOnTimeZoneChange();
        }
        #endregion

        #endregion
        /// <summary>
        /// Rebuilds the whole message page, so any rendered messages are replaced by the empty
        /// skeleton. Passing skipAvatars leaves both chat avatars null and skips the per-channel
        /// contact avatars.
        /// </summary>
        private  void SetDocumentHtml(bool skipAvatars = false)
        {
            // The builder comes from a shared cache and goes back to it in GetStringAndRelease at
            // the end; it must not be kept or used after that.
            StringBuilder builder = StringBuilderCache.Acquire(16);
            var themeStyle = GetThemeStyle();
            var isDarkTheme = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme;
            // The Refresh icon, sized for 20x20 and matched to the dark or light theme, becomes
            // the loading banner's spinner image.
            var avatarMe = MultiResImageResources.Refresh.GetSuitableImageForSize(new Size(20, 20), isDarkTheme);

            // If the embedded stylesheet resource is missing, Stream.Null supplies an empty
            // stream, so the first style block is empty instead of throwing.
            using ( var stream = new StreamReader(
                    GetType().Assembly.GetManifestResourceStream(
                        "MailClient.UI.Controls.Chat.ControlChat.Styles.css") ?? Stream.Null))
            {

                using var avatarMyself = skipAvatars ? null : MailClient.IM.Common.GetOwnAvatar(this.Properties.IMAccount, new Size(AVATAR_SIZE, AVATAR_SIZE));
                using var avatar = skipAvatars ? null : AvatarHelper.GetAvatarWithFallback(this.Channel, null, Program.AvatarManager);
                AddOrUpdateAvatar(avatarMyself, "avatar_chatavatarme");
                AddOrUpdateAvatar(avatar, "avatar_chatavatarother");

                // On accounts with channels, an avatar is ensured for each contact in the chat's
                // contact folder so that messages from those members can show their pictures.
                if (this.Properties.IMAccount.SupportsChannels() && !skipAvatars)
                {
                    foreach (var channel in chatProperties.ContactFolder.ContactItems)
                    {
                        EnsureContactAvatar(channel);
                    }
                }

                if (this.Properties.ShowThreadReplies)
                {
                    // The thread-reply send icon is registered under a fixed image name only when
                    // thread replies are shown, using the variant selected by true.
                    InternetProtocol.ImageProtocol.AddOrReplaceImage("ChatThreadReplySend", MultiResImageResources.Send.GetSuitableImageForSize(new Size(20, 20), true).EnsureNotNull());
                }

                // A thread view shows its body as a block and, once the page loads, adds the
                // body_auto_height class; an ordinary chat gets empty values for both.
                string threadStyle = IsThread ? "display: block;" : "";
                var onLoadParams = IsThread ? "document.body.classList.add('body_auto_height')" : "";
            
                builder.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
                builder.AppendLine(@"<html><head>");
                // The content security policy lets frames load only from the page's own origin and
                // the listed video host.
                builder.AppendLine(@"<meta http-equiv=""Content-Security-Policy"" content=""frame-src 'self' https://www.youtube.com;"">");
                builder.AppendLine(@"<style>");
                // The stylesheet text is inlined into the page rather than linked.
                builder.AppendReaderContent(stream);
                builder.AppendLine(@"</style>");
                // This separate block holds only the theme CSS, so the theme and color handlers
                // can replace it by its id without touching the base styles.
                builder.AppendLine(@"<style id='theme_related'>");
                builder.AppendLine($@"{themeStyle}");
                builder.AppendLine(@"</style>");
                builder.AppendLine($@"</head><body id=""scrollBody"" style=""{threadStyle}"" onload=""{onLoadParams}"">");
              
                // The loading banner starts hidden and is shown by script while archive messages
                // load.
                builder.AppendLine(@"<div id=""loading"" class=""hidden"">");
                builder.Append(@"<img id=""loadingimage"" class=""image_small""" + " src=\"");
                // The spinner image is written straight into the src attribute as base64 data, so
                // the page needs no image URL for it.
                builder.GetBase64EncodedImageSource(avatarMe, "img.png", 1L);
                builder.Append('\"');
                builder.Append('>');
                builder.AppendLine($"<span>{Controls_base.ChatLoadingArchive.HtmlEscape()}</span>");
                builder.AppendLine(@"</div>");

                // An empty, hidden container that script fills when an error has to be shown.
                builder.AppendLine(@"<div id=""erroroccurred"" class=""hidden""></div>");

                // The request waiting for the user's answer, with its Accept and Reject links (LinkClicked).
                if (ContactApproval != null)
                {
                    builder.AppendLine($"<div id=\"contactapproval\">{string.Format(Resources.UI.Chat.ContactApprovalText, ContactApproval.InviterUin).HtmlEscape()} <a href=\"{MessageAction.AcceptApproveOption.Value}\">{Resources.UI.Chat.ContactApprovalAccept.HtmlEscape()}</a> <a href=\"{MessageAction.RejectApproveOption.Value}\">{Resources.UI.Chat.ContactApprovalReject.HtmlEscape()}</a></div>");
                }

                // Every message area below sits inside body-container, which the final line closes
                // together with body and html.
                builder.AppendLine(@"<div id=""body-container"">");

                //Thread Message
                builder.AppendLine(@"<div id=""threadmessage""></div>");

                //Show Older Messages
                builder.AppendLine(@"<div id=""showoldermessages"" class=""hidden"">");
                // The older-messages link uses its own loadolder scheme, so a click arrives as a
                // navigation carrying that address instead of opening a page.
                builder.AppendLine($"<a href=\"loadolder://showoldermessages\">{Controls_base.ShowOlderMessages.HtmlEscape()}</a>");
                builder.AppendLine(@"</div>");

                //Body messages
                builder.AppendLine(@"<div id=""messagescontainer""></div>");
                
                //Someone is writing
                builder.AppendLine(@"<div id=""iswriting"" class=""hidden""></div>");
                // Loading more later messages
                builder.AppendLine(@"<div id=""showlatermessages"" class=""hidden"">");
                // The later-messages link works the same way with the loadlatter scheme; like the
                // older link, it starts hidden.
                builder.AppendLine($"<a href=\"loadlatter://showlatermessages\">{Controls_base.ShowLaterMessages.HtmlEscape()}</a>");
                builder.AppendLine(@"</div>");
                //new messages popup
                builder.AppendLine($@"<div id=""bottom_info"" class=""hidden"" onclick=""scrollBottom()""><div id=""bottom_info_content"">&#x2193;&nbsp;{Controls_base.NewChatMessagePopup.HtmlEscape()}</div></div>");

                builder.AppendLine(@"</div></body></html>");
                // The builder is returned to the cache here, so it must not be used after this
                // call. The new page gets the scripts (AddScripts) once it is loaded.
                scriptsCreated = false;
                webBrowser.SetDocumentHtml(StringBuilderCache.GetStringAndRelease(builder));
            }
        }
    }
}
