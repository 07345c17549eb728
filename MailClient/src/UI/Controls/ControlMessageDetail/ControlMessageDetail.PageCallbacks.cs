/*
 * Connects a CEF-hosted message view to C# code and reacts to what the user does in its HTML. When
 * a frame starts loading, RegisterHandler stores a callback in jsHandlers under a name and sends a
 * "RegisterFunctionHandler" process message with that name to the render process.
 * webBrowser_JsFunctionCallback later looks up the callback by the name at argument 0 of each
 * incoming message and calls it. The main frame gets conversation-level handlers, and each other
 * frame gets per-message link, image and zoom handlers. A sub-frame load also starts waiting for
 * that message's headers and loading its attachments. The handlers show or hide contact and
 * attachment balloons, the antiphishing link view, context menus and drag-and-drop.
 */
using MailClient.Accounts.Mail;
using MailClient.Common.Preview;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Common.UI.Preview;
using MailClient.Common.UI.Properties;
using MailClient.Mail;
using MailClient.Resources.UI;
using MailClient.Security;
using MailClient.Storage;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Views;
using MailClient.UI.Attachments;
using MailClient.UI.BalloonDetail;
using MailClient.UI.Categories;
using MailClient.UI.Controls.DetailControls;
using MailClient.UI.DataObjects;
using MailClient.UI.Editor;
using MailClient.UI.Forms;
using MailClient.UI.JSObjects;
using MailClient.UI.Mail;
using MailClient.UI.Properties;
using MailClient.UI.WebScreenshot;
using MailClient.Utils;
using MailClient.Utils.Async;
using MailClient.Utils.Js;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xilium.CefGlue.WindowsForms;
using static MailClient.UI.DataObjects.MailAttachmentDataObject;


namespace MailClient.UI.Controls.ControlMessageDetail
{
    public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable
    {
        #region Web browser events

        private void webBrowser_LoadStarted(object sender, LoadStartEventArgs e)
        {
            // Reset on every load start, before the about:blank check, so even a blank frame
            // clears it.
            loadingFrameUrl = string.Empty;

            // Blank frames get no handlers, no loading entry and no attachment work.
            if (e.Frame.Url == "about:blank")
                return;

            if (e.Frame.IsMain)
            {
                // A new main-frame load starts a new page, so every callback from the previous
                // page is dropped here, including the per-frame ones. The attachment selection is
                // reset to an empty array, not null.
                jsHandlers.Clear();
                selectedAttachmentIDs = new string[0];

                // Contact, attachment, context-menu and theme callbacks are registered only when
                // the control is editable. In ReadOnly mode, messages with these names find no
                // entry in jsHandlers and are ignored by the dispatcher.
                if (!ReadOnly)
                {
                    // The strings after the name travel to the render process as arguments 1 and
                    // up of the registration message. Only the first string is used as the key on
                    // this side.
                    RegisterHandler(OnContactMailEnter, "contactMailEnter", "innerHTML", "innerText", "href", "className");
                    RegisterHandler(OnContactClick, "contactClick", "href", "innerText");
                    RegisterHandler(OnContactDrag, "contactDrag", "href", "innerText");
                    RegisterHandler(OnContactMailLeave, "contactMailLeave");
                    RegisterHandler(OnContactContextMenu, "contactContextMenu");
                    RegisterHandler(OnAttachmentMouseEnter, "attachmentMouseEnter", "attachmentID");
                    RegisterHandler(OnAttachmentMouseLeave, "attachmentMouseLeave");
                    RegisterHandler(OnAttachmentOpen, "attachmentOpen");
                    RegisterHandler(OnAttachmentContextMenu, "attachmentContextMenu");
                    RegisterHandler(OnAttachmentDragStart, "attachmentDragStart");
                    RegisterHandler(OnActionContextMenu, "actionContextMenu");
                    RegisterHandler(OnHeaderContextMenu, "headerContextMenu");
                    RegisterHandler(OnThemeSwitched, "themeSwitched");
                }

                // These callbacks are registered whether or not the control is ReadOnly.
                RegisterHandler(OnMessageExpanded, "messageExpanded");
                RegisterHandler(OnMessageCollapsed, "messageCollapsed");
                RegisterHandler(OnNeedLoadMessages, "needLoadMessages");
                RegisterHandler(OnNeedReloadWithScrollToTop, "needReloadWithScrollToTop");
                RegisterHandler(OnBrowserScroll, "browserScroll");
                RegisterHandler(OnHeaderDrag, "headerDrag", "id");
                RegisterHandler(OnTouchZoomChanging, "touchZoomChanging", "zoom");
                RegisterHandler(OnTouchZoomBegin, "touchZoomBegin");
                RegisterHandler(OnFrameGotFocus, "frameGotFocus");
                RegisterHandler(OnFrameLostFocus, "frameLostFocus");
                RegisterHandler(OnConversationModeChanged, "conversationChanged");
                RegisterHandler(OnSelectedAttachmentsChanged, "selectedAttachmentsChanged");
            }
            else
            {
                // The message id is taken from the frame URL. It is captured by the
                // attachmentImageDragStart lambda and used for the header and attachment lookups
                // below.
                string messageId = getMessageIdFromUrl(e.Frame.Url);
                // The frame URL is recorded as loading, and loadingTimer is switched on for each
                // sub-frame that starts loading.
                loadingMessages.Add(e.Frame.Url);
                loadingTimer.Enabled = true;


                // Sub-frame registrations pass e.Frame, so the registration message goes to that
                // frame rather than to the main frame. A name already in jsHandlers gets its entry
                // replaced.
                RegisterHandler(OnLinkMouseEnter, e.Frame, "linkMouseEnter");
                RegisterHandler(OnLinkMouseLeave, e.Frame, "linkMouseLeave");
                RegisterHandler(OnBlockquoteDisplayChanged, e.Frame, "blockquoteDisplayChanged");
                RegisterHandler(OnImageResized, e.Frame, "imageResized");
                RegisterHandler(OnInsertedImageLoaded, e.Frame, "insertedImageLoaded");
                RegisterHandler((message, args) => OnAttachmentImageDragStart(message, args, messageId), e.Frame, "attachmentImageDragStart");
                RegisterHandler(OnTouchZoomChanging, e.Frame, "touchZoomChanging", "zoom");
                RegisterHandler(OnTouchZoomBegin, e.Frame, "touchZoomBegin");
                RegisterHandler(OnImipContextMenu, e.Frame, "imipContextMenu");
                RegisterHandler(OnFrameStylesApplied, e.Frame, "frameStylesApplied", "frame");
                // Link clicks and image double-clicks are wired only when the control is editable.
                // Hover, zoom and layout callbacks are wired in all modes.
                if (!ReadOnly)
                {
                    RegisterHandler(OnLinkClick, e.Frame, "linkClick");
                    RegisterHandler(OnImageDoubleClick, e.Frame, "imageDoubleClick", "frame", "src");
                }

                // Nothing below runs if no mail info is found for the id taken from the URL.
                if (tryGetMail(messageId, out var info))
                {
                    // Both style flags are cleared each time the message frame reloads.
                    info.CloudAttachmentStyleShouldBeRemoved = false;
                    info.SmartAttachmentStyleShouldBeRemoved = false;

                    // The wait for headers is skipped for messages whose body has not been
                    // downloaded. The token comes from GetMessageCancellationToken for this
                    // message id.
                    if (!info.NotDownloaded)
                    {
                        CancellationToken token = GetMessageCancellationToken(messageId);
                        info.WhenHeadersReadyAsync(token).ContinueWith(t =>
                        {
                            // Reading Exception marks a faulted task's exception as observed.
                            // Faulted and canceled waits are otherwise ignored, and only a
                            // successful wait reaches OnMessageHeadersReady.
                            Exception ex = t.Exception;

                            if (t.IsCompletedSuccessfully)
                                OnMessageHeadersReady(info, messageId);
                        });
                    }

                    // Attachments load only when the mail has a view and is not already loaded.
                    if (info.View is not null && !info.IsLoaded)
                    {
                        info.Mail.LoadAttachmentsAsync(info.View).ContinueWith(t =>
                        {
                            if (t.IsCompletedSuccessfully)
                            {
                                IReadOnlyList<Attachment> attachments = t.Result;
                                if (attachments is not null && attachments.Count > 0)
                                {
                                    // The typeof(isLoaded) guard makes the script do nothing if
                                    // the page has not defined isLoaded. The message id is placed
                                    // inside single-quoted JavaScript string literals.
                                    string notifyIsLoaded = @"
									if (typeof(isLoaded) !== 'undefined') {
										hideAdditionalInfo('" + messageId + @"', 'attachments_loading');
										showAdditionalInfo('" + messageId + @"', 'attachments');
									}";
                                    ExecuteJavaScriptWithTestAssert(notifyIsLoaded);
                                    // The UI switches from the loading placeholder to the
                                    // attachments section before the attachments themselves are
                                    // added.
                                    addAttachments(messageId, attachments);
                                    return;
                                }
                            }

                            // This point is reached on failure, cancellation, a null result or an
                            // empty list. In all of these cases only the loading placeholder is
                            // hidden, and no attachments section is shown.
                            Exception ex = t.Exception;
                            string hideLoader = @"
									if (typeof(isLoaded) !== 'undefined') {
										hideAdditionalInfo('" + messageId + @"', 'attachments_loading');
									}";
                            ExecuteJavaScriptWithTestAssert(hideLoader);
                            return;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Shorthand that targets the browser's main frame.
        /// </summary>
        private void RegisterHandler(Action<Xilium.CefGlue.CefProcessMessage, Xilium.CefGlue.CefListValue> handler, params string[] args)
        {
            RegisterHandler(handler, webBrowser.Browser.GetMainFrame(), args);
        }

        private void RegisterHandler(Action<Xilium.CefGlue.CefProcessMessage, Xilium.CefGlue.CefListValue> handler, Xilium.CefGlue.CefFrame frame, params string[] args)
        {
            // With no names nothing happens. Otherwise args[0] becomes the jsHandlers key, and
            // every string is sent at the same index. For example, (h, "contactClick", "href",
            // "innerText") stores h under "contactClick" and sends the three strings at indices 0,
            // 1 and 2.
            if (args.Length > 0)
            {
                jsHandlers[args[0]] = handler;

                // The message and its argument list are disposed once the send returns.
                using (var registerFunctionMessage = Xilium.CefGlue.CefProcessMessage.Create("RegisterFunctionHandler"))
                using (var messageArgs = registerFunctionMessage.Arguments)
                {
                    for (int i = 0; i < args.Length; i++)
                    {
                        messageArgs.SetString(i, args[i]);
                    }
                    webBrowser.SendMessageToRenderProcess(registerFunctionMessage, frame);
                }
            }
        }

        /// <summary>
        /// Incoming calls are dropped while the browser is hidden. Otherwise the string at index 0
        /// selects the callback, and names with no entry are ignored. Any exception thrown by a
        /// callback is caught here and written to the console, so it does not leave this method.
        /// </summary>
        private void webBrowser_JsFunctionCallback(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefFrame frame)
        {
            if (!WebBrowser.Visible)
                return;

            try
            {
                using (var messageArgs = message.Arguments)
                {
                    string methodName = messageArgs.GetString(0);
                    // The null-conditional lookup plus "is true" also covers a null jsHandlers.
                    if (jsHandlers?.TryGetValue(methodName, out var callback) is true)
                    {
                        callback(message, messageArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in webBrowser_JsFunctionCallback:" + ex);
            }
        }

        private void OnLinkMouseEnter(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // linkMouseEnter
            string linkUrl = ExtractLinkUrl(messageArguments, 2) ?? string.Empty;
            // The arguments read here are: rect data at indices 1 and 5, the URL at 2, the link
            // text at 3, and at 4 whether the link is inside the mail body.
            string text = messageArguments.GetString(3) ?? string.Empty;
            bool isLinkInMail = messageArguments.GetBool(4);
            var linkRect = ExtractLinkRect(messageArguments, 1, 5);

            // Links that are not mailto, and mailto links outside the mail body, get the
            // antiphishing view. That view is posted to the control through
            // Marshalling.SafeBeginInvoke instead of being shown directly.
            if (!isLinkInMail || !linkUrl.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    ShowAntiphishingView(linkUrl, linkRect);
                });
                return;
            }

            // The link rect is in browser client coordinates, so it is converted to screen
            // coordinates before being compared with the balloon's screen bounds. While they
            // overlap, the current balloon is left as it is.
            Rectangle screenBounds = new Rectangle(webBrowser.PointToScreen(linkRect.Location), linkRect.Size);
            if (balloonManager.CurrentBalloonBounds.IntersectsWith(screenBounds))
                return;

            if (!MailAddress.TryCreate(text, out var email) || string.IsNullOrWhiteSpace(text) || email.Address == MailAddress.Invalid.Address)
                email = new MailtoUriParser(linkUrl.Substring(7)).GetValidToAddresses().FirstOrDefault();

            // if mailto uri is empty or not valid, open view
            if (email is null || email.Address == MailAddress.Invalid.Address)
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    ShowAntiphishingView(linkUrl, linkRect);
                });
                return;
            }

            // show balloon
            ContactItem c = findContact(email);
            // If no contact matches, the address itself becomes the balloon's subject. The address
            // is also passed as the extra argument.
            balloonManager.ShowBalloon<ControlSidebarContactDetails>(c ?? (object)email, webBrowser, linkRect,
                BalloonAlignment.Top, email);
        }

        private void OnLinkMouseLeave(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // linkMouseLeave
            string linkUrl = ExtractLinkUrl(messageArguments, 2) ?? string.Empty;
            // Reads the same argument layout as OnLinkMouseEnter so that both use the same routing
            // rules.
            string text = messageArguments.GetString(3) ?? string.Empty;
            bool isLinkInMail = messageArguments.GetBool(4);
            var linkRect = ExtractLinkRect(messageArguments, 1, 5);

            // Leaving a link that is not mailto, or not inside the mail, only hides the
            // antiphishing view.
            if (!isLinkInMail || !linkUrl.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    antiphishingLinkView.Hide();
                });
                return;
            }

            // The balloon is kept while the link's screen rect overlaps it. Otherwise it is
            // hidden.
            Rectangle screenBounds = new Rectangle(webBrowser.PointToScreen(linkRect.Location), linkRect.Size);
            if (balloonManager.CurrentBalloonBounds.IntersectsWith(screenBounds))
                return;
            // hide balloon
            balloonManager.HideBalloon();
        }

        private void OnLinkClick(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            string linkUrl = ExtractLinkUrl(messageArguments, 2) ?? string.Empty;
            string text = messageArguments.GetString(3) ?? string.Empty;
            bool isLinkInMail = messageArguments.GetBool(4);
            // Index 5 holds the message id, lower-cased and empty when null, and handed to the
            // antiphishing check.
            string messageId = (messageArguments.GetString(5) ?? string.Empty).ToLower();

            if (!isLinkInMail || !linkUrl.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                // The check may rewrite antiphishingShowWarningUrl through ref. When it returns
                // true, only the warning flag is set and nothing else happens here.
                if (BaseTextHelpers.ShouldShowAntiphishingLinkWarning(linkUrl, messageId, ref antiphishingShowWarningUrl))
                {
                    antiphishingShowWarning = true;
                    return;
                }
            }
            else
            {
                // The address is resolved the same way as on hover: first the link text, then the
                // first valid To address of the mailto URI.
                if (!MailAddress.TryCreate(text, out var email) || string.IsNullOrWhiteSpace(text) || email.Address == MailAddress.Invalid.Address)
                {
                    var parser = new MailtoUriParser(linkUrl.Substring(7));
                    email = parser.GetValidToAddresses().FirstOrDefault();
                }

                // if mailto uri is empty or not valid, return
                if (email is null || email.Address == MailAddress.Invalid.Address)
                    return;

                // Set only when a usable address was found. An invalid mailto returns before this,
                // so the flag stays unchanged.
                cancelMailtoNavigation = true;
                // invoke control as necessary
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    // The account and compose window are fetched inside the posted delegate. An
                    // InvalidOperationException from creating or showing the compose window is
                    // swallowed.
                    MailAccount acc = getAccount();
                    try
                    {
                        formSendMail.CreateNew(email.ToString(), acc).Show();
                    }
                    catch (InvalidOperationException ex)
                    {
                    }
                    return;
                });
            }
        }

        private void OnContactMailEnter(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // The arguments are: the text at 2, the href at 3, where the address appeared at 4,
            // and a rect dictionary at 5.
            string text = messageArguments.GetString(2);
            string link = messageArguments.GetString(3);
            if (string.IsNullOrEmpty(link))
            {
                // hide balloon
                balloonManager.HideBalloon();
                return;
            }
            try
            {
                // The href is unescaped. If that throws UriFormatException, the raw value is kept.
                link = Uri.UnescapeDataString(link);
            }
            catch (UriFormatException)
            {
                // invalid url
            }
            link = link.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase) ? link.Substring("mailto:".Length) : link;

            string whereAppeared = messageArguments.GetString(4);

            Rectangle rect;
            // The dictionary handle is disposed as soon as it has been turned into a Rectangle.
            using (var rectDictValue = messageArguments.GetDictionary(5))
                rect = getRectFromJSRect(rectDictValue);

            var screenBounds = new Rectangle(webBrowser.PointToScreen(rect.Location), rect.Size);
            if (balloonManager.CurrentBalloonBounds.IntersectsWith(screenBounds))
                return;

            // The display name comes from getDisplayNameForContact applied to the shown text, and
            // the address comes from the cleaned href.
            MailAddress email = MailAddress.Create(getDisplayNameForContact(text), link);

            // search for contact
            ContactItem c = findContact(email);

            // show balloon
            balloonManager.ShowBalloon<ControlSidebarContactDetails>(c ?? (object)email, webBrowser, rect, whereAppeared == "from" ? BalloonAlignment.MiddleRight : BalloonAlignment.Top, email);
        }

        private void OnContactMailLeave(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            Rectangle rect;
            // Here the rect dictionary is at index 1, not 5 as in OnContactMailEnter.
            using (var rectDictValue = messageArguments.GetDictionary(1))
                rect = getRectFromJSRect(rectDictValue);

            var screenBounds = new Rectangle(webBrowser.PointToScreen(rect.Location), rect.Size);
            if (balloonManager.CurrentBalloonBounds.IntersectsWith(screenBounds))
                return;
            // hide balloon
            balloonManager.HideBalloon();
        }

        private void OnContactContextMenu(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            string text = messageArguments.GetString(1);
            string link = messageArguments.GetString(2);
            string messageId = messageArguments.GetString(3);
            string whereAppeared = messageArguments.GetString(4);
            // The coordinates are scaled with ScaleUtils.Scale for this control as they are read,
            // then used directly as the menu position inside WebBrowser.
            int x = (int)ScaleUtils.Scale(this, messageArguments.GetDouble(5));
            int y = (int)ScaleUtils.Scale(this, messageArguments.GetDouble(6));
            string appendingInfo = messageArguments.GetString(7);

            // The menu is prepared from the text, link, message id, location and extra info before
            // the balloon is hidden and the menu shown.
            prepareHeaderContextMenu(text, link, messageId, whereAppeared, appendingInfo);

            balloonManager.HideBalloon();

            menuAddress.Show(WebBrowser, x, y);
        }

        /// <summary>
        /// Raises ContactAddressClicked with a MailAddress built from the display name and the
        /// unescaped link. The balloon is hidden first in every case.
        /// </summary>
        private void OnContactClick(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // hide balloon
            balloonManager.HideBalloon();
            string link = messageArguments.GetString(1); // url
            string text = messageArguments.GetString(2);

            if (string.IsNullOrEmpty(link))
            {
                balloonManager.HideBalloon();
                return;
            }

            try
            {
                link = Uri.UnescapeDataString(link);
            }
            catch (UriFormatException)
            {
                // invalid url
            }
            // No prefix check is made before the first seven characters are dropped, unlike
            // OnContactMailEnter.
            link = link.Substring(7); // mailto:

            // raise event
            ContactAddressClicked?.Invoke(this, new ContactAddressClickedEventArgs(MailAddress.Create(getDisplayNameForContact(text), link)));
        }

        /// <summary>
        /// Starts a drag carrying a read-only list that holds a single MailAddress, built the same
        /// way as in OnContactClick.
        /// </summary>
        private void OnContactDrag(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // hide balloon
            balloonManager.HideBalloon();
            string link = messageArguments.GetString(1); // url
            string text = messageArguments.GetString(2);

            if (string.IsNullOrEmpty(link))
            {
                balloonManager.HideBalloon();
                return;
            }

            try
            {
                link = Uri.UnescapeDataString(link);
            }
            catch (UriFormatException)
            {
                // invalid url
            }
            link = link.Substring(7); // mailto:

            MailAddress email = MailAddress.Create(getDisplayNameForContact(text), link);

            // All drag effects are allowed, so the drop target decides between copy, move and
            // link.
            DoDragDrop(new List<MailAddress> { email }.AsReadOnly(), DragDropEffects.All);
        }

        private void OnBlockquoteDisplayChanged(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // resize(true) runs once at once and once more through a 10 ms setTimeout in the page.
            ExecuteJavaScriptWithTest("resize(true); setTimeout(function(){ resize(true); }, 10)");
        }

        private void OnAttachmentMouseEnter(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // Nothing happens unless this form is under the pointer and the application is active.
            if (!this.IsThisFormUnderMousePointer() || !Utils.Utils.IsApplicationActive)
                return;

            var argIds = messageArguments.GetString(1);
            var attachments = getAttachmentsFromAttachmentIds(argIds);
            // A balloon is shown only when the id string resolves to exactly one attachment. Zero
            // or several attachments hide any open balloon.
            if (attachments.Count == 1)
            {
                Rectangle rect;
                using (var rectDictValue = messageArguments.GetDictionary(2))
                    rect = getRectFromJSRect(rectDictValue);

                Attachment attachment = attachments[0];

                var attachmentType = attachment.GetAttachmentType();
                // Cloud attachments, and anything that is not an email or Outlook message, get a
                // file balloon: the PDF variant if IsPdf is true, otherwise the generic one. The
                // sender is passed when the mail info is found, and null when it is not.
                if (attachment is ReceivedCloudAttachment || (attachmentType != UIUtils.FileItemType.Email &&
                    attachmentType != UIUtils.FileItemType.OutlookMessage))
                {
                    // cloudAttachment region uses this.. show balloon
                    if (ControlBalloonPdfAttachmentDetail.IsPdf(attachment))
                    {
                        var mailDisplayInfo = getMailDisplayInfoFromAttachmentIds(argIds);
                        balloonManager.ShowBalloon<ControlBalloonPdfAttachmentDetail>(attachments[0], webBrowser, rect, BalloonAlignment.Bottom, mailDisplayInfo?.MailEnvelope.From);
                    }
                    else
                    {
                        var mailDisplayInfo = getMailDisplayInfoFromAttachmentIds(argIds);
                        balloonManager.ShowBalloon<ControlBalloonAttachmentDetail>(attachments[0], webBrowser, rect, BalloonAlignment.Bottom, mailDisplayInfo?.MailEnvelope.From);
                    }
                }
                else
                {
                    // Email.attachment region uses this.. show balloon
                    balloonManager.ShowBalloon<ControlBalloonMailDetail>(attachments[0], webBrowser, rect, BalloonAlignment.Bottom);
                }
            }
            else
                balloonManager.HideBalloon();
        }

        private void OnAttachmentMouseLeave(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // hide balloon
            balloonManager.HideBalloon();
        }

        private void OnAttachmentOpen(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // The id string at index 1 is resolved twice: once to the attachments and once to the
            // owning mail, for the sender address.
            List<Attachment> info = getAttachmentsFromAttachmentIds(messageArguments.GetString(1));
            MailDisplayInfo md = getMailDisplayInfoFromAttachmentIds(messageArguments.GetString(1));
            // Only the first resolved attachment is opened or saved. An empty list does nothing.
            if (info.Count > 0)
                UI.Mail.CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), info[0], md?.MailEnvelope.From.Address);
        }

        private void OnAttachmentContextMenu(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            balloonManager.HideBalloon();

            // The id string's message part is the text before the first '/'. For "abc/3" that is
            // "abc". With no '/', or '/' at index 0, the whole string is used.
            string receivedAttachmentsIds = messageArguments.GetString(1);

            var dashIndex = receivedAttachmentsIds.IndexOf('/');
            string messageId = receivedAttachmentsIds;
            if (dashIndex > 0)
                messageId = receivedAttachmentsIds.Substring(0, dashIndex);

            // The message id is kept in the menu's Tag. Items are rebuilt from scratch on each
            // open, between SuspendLayout and ResumeLayout.
            menuAttachment.Tag = messageId;
            menuAttachment.SuspendLayout();
            menuAttachment.Items.Clear();

            int x = 0, y = 0, width = 0, height = 0;
            // Extra data is present only when there are more than two arguments. Indices 2 to 5
            // hold the element box, 6 the selected count and 7 the cloud flag. Without them the
            // per-selection items are left out and the size stays zero.
            if (messageArguments.Count > 2)
            {
                x = (int)messageArguments.GetDouble(2);
                y = (int)messageArguments.GetDouble(3);
                width = (int)messageArguments.GetDouble(4);
                height = (int)messageArguments.GetDouble(5);
                int length = (int)messageArguments.GetDouble(6);
                bool cloudAttachment = messageArguments.GetBool(7);

                tryGetMail(messageId, out var mailDisplayInfo);
                // True when no mail info is found, and when its ReadOnly is null or false.
                bool notReadOnly = !((mailDisplayInfo?.ReadOnly).GetValueOrDefault());

                // Per-selection items need a non-empty id string and a count above zero. A count
                // of exactly 1 picks the singular Open and Quick Look labels.
                if (!string.IsNullOrEmpty(receivedAttachmentsIds) && length > 0)
                {
                    menuAttachment.Items.Add(length == 1 ?
                        Controls_base.OpenAttachment :
                        Controls_base.OpenAttachments, null, menuItemOpenAttachments_Click);
                    if (Common.UI.Preview.PreviewPanel.IsSupported)
                    {
                        menuAttachment.Items.Add(length == 1 ?
                            Controls_base.QuickLookAttachment :
                            Controls_base.QuickLookAttachments, null, menuItemPreviewAttachments_Click);
                    }
                    menuAttachment.Items.Add(Controls_base.SaveAs, null, menuItemSaveAttachments_Click);
                    // Forward and Copy are left out for cloud attachments. Remove also needs known
                    // mail info and a mail that is not read-only.
                    if (!cloudAttachment) menuAttachment.Items.Add(Controls_base.ForwardAttachment, null, menuItemCopyAttachments_Forward);
                    if (!cloudAttachment) menuAttachment.Items.Add(Controls_base.Copy, null, menuItemCopyAttachments_Click);
                    if (!cloudAttachment && mailDisplayInfo != null && notReadOnly) menuAttachment.Items.Add(Controls_base.Remove, null, menuItemRemove_Click);
                    // "-" adds a separator between the per-selection items and the general ones.
                    menuAttachment.Items.Add("-");
                }
            }

            // These three items are added on every open, including the short form with only two
            // arguments.
            menuAttachment.Items.Add(Controls_base.SelectAll, null, menuItemSelectAll_Click);
            menuAttachment.Items.Add(Controls_base.SaveAllAttachments, null, menuItemSaveAllAttachments_Click);
            menuAttachment.Items.Add(Controls_base.OpenAllAttachments, null, menuItemOpenAllAttachments_Click);

            menuAttachment.ResumeLayout();

            // A zero width or height, including the two-argument case, places the menu at the
            // pointer.
            if (width == 0 || height == 0)
            {
                menuAttachment.Show(webBrowser, webBrowser.PointToClient(MousePosition));
            }
            else
            {
                // Otherwise the menu sits under the element's bottom-left corner, scaled after
                // reading. For example, x=10, y=20 and height=16 give the unscaled point (10, 36).
                menuAttachment.Show(webBrowser, new Point(ScaleUtils.Scale(this, x), ScaleUtils.Scale(this, y + height)));
            }

        }

        private void OnAttachmentDragStart(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
        {
            // The balloon is hidden before the drag so it does not stay over the view.
            balloonManager.HideBalloon();
            var argIds = messageArguments.GetString(1);
            var attachments = getAttachmentsFromAttachmentIds(argIds);

            // All attachments resolved from the id string go into one data object, and all drag
            // effects are allowed.
            MailAttachmentDataObject data = MailAttachmentDataObject.Create(attachments);
            DoDragDrop(data, DragDropEffects.All);
        }


        #endregion
    }
}
