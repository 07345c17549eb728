using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Accounts.Mail;
using MailClient.Avatar;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Mail;
using MailClient.Mail.Lists;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI.Commands;
using MailClient.UI.BalloonDetail;
using MailClient.UI.DataObjects;
using MailClient.UI.Forms;
using MailClient.UI.Mail;
using MailClient.HtmlOperations;
using MailClient.Security;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace MailClient.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// The reading pane: a mail, or a conversation's mails one under the other, each with its
    /// header (sender, date, recipients, actions), its banners (pictures blocked, read receipt
    /// asked, unsubscribe...), its attachments and its body, in one page of the browser. The page
    /// calls back the functions registered for it (contactMailEnter, linkClick, actionLinkClick...).
    /// </summary>
    public partial class ControlMessageDetail
    {
        /// <summary>The address prefix of a message's frame: message:ID/.</summary>
        internal const string MessageUrlScheme = "message:";

        /// <summary>The address of the pane's page (its main frame).</summary>
        internal const string PageUrl = "message:page/";

        /// <summary>The function the page calls for its info: and action: links (href, message id).</summary>
        private const string ActionLinkClickFunction = "actionLinkClick";

        /// <summary>Left padding of the messages in the page, in page pixels.</summary>
        private const int leftPadding = 20;

        /// <summary>Left padding of a message's body frame, in page pixels.</summary>
        private const int leftFramePadding = 8;

        private static readonly Regex ImageTagRegex = new Regex(@"<img\b[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex ImageSourceRegex = new Regex(@"\bsrc\s*=\s*(?:""(?<url>[^""]*)""|'(?<url>[^']*)'|(?<url>[^\s>]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex ImageSizeRegex = new Regex(@"\b(?:width|height)\s*=\s*[""']?[01](?:px)?[""'\s/>]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex BodyRegex = new Regex(@"<body\b[^>]*>(?<body>.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
        private static readonly Regex PgpBlockRegex = new Regex(@"-----BEGIN PGP (?:SIGNED MESSAGE-----.*?-----END PGP SIGNATURE|MESSAGE-----.*?-----END PGP MESSAGE)-----", RegexOptions.Singleline | RegexOptions.Compiled);
        private static readonly Regex ScriptRegex = new Regex(@"<script\b.*?</script\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);

        private readonly Dictionary<string, Action<CefProcessMessage, CefListValue>> jsHandlers = new Dictionary<string, Action<CefProcessMessage, CefListValue>>();
        private readonly Dictionary<string, MessageDisplayInfo> displayedMessages = new Dictionary<string, MessageDisplayInfo>();
        private readonly List<MessageDisplayInfo> allMessages = new List<MessageDisplayInfo>();
        private readonly Dictionary<string, IReadOnlyList<Attachment>> messageAttachments = new Dictionary<string, IReadOnlyList<Attachment>>();
        private readonly Dictionary<string, string> messageBodies = new Dictionary<string, string>();
        private readonly Dictionary<string, PGPDecodedMessage> pgpBlocks = new Dictionary<string, PGPDecodedMessage>();
        private readonly Dictionary<string, CancellationTokenSource> messageCancellations = new Dictionary<string, CancellationTokenSource>();
        private readonly Dictionary<MessageDisplayInfo, DateTime> mailsToMarkAsRead = new Dictionary<MessageDisplayInfo, DateTime>();
        private readonly HashSet<string> loadingMessages = new HashSet<string>();
        private readonly HashSet<string> expandedMessages = new HashSet<string>();
        private readonly BalloonManager balloonManager;
        private readonly AntiphishingLinkView antiphishingLinkView;
        private readonly ContextMenuStrip menuMessage = new ContextMenuStrip();
        private readonly MailBehaviorHandler mailBehaviorHandler;
        private readonly IMMessageBehaviorHandler imBehaviorHandler;
        private readonly MessageAvatarCache avatarCache = new MessageAvatarCache();

        private IMail currentMail;
        private ConversationItem currentConversation;
        private MessageDisplayInfo currentMessageInfo;
        private MailItem contextMenuMailItem;
        private bool useConversations;
        private bool htmlLoaded;
        private bool autoMarkAsRead = true;
        private bool markAsReadOnlyCurrent;
        private int markAsReadInterval;
        private bool showAllMessages;
        private string loadingFrameUrl = string.Empty;
        private string[] selectedAttachmentIDs = new string[0];
        private string antiphishingShowWarningUrl;
        private bool antiphishingShowWarning;
        private bool cancelMailtoNavigation;
        private ScriptActionDelegate afterLoadSearchTextAction;
        private bool afterLoadSearchExact;
        private double zoom = 1;
        private string mainCss;
        private string documentScript = string.Empty;
        private string pageScript;

        public ControlMessageDetail()
        {
            InitializeComponent();
            balloonManager = new BalloonManager(this);
            antiphishingLinkView = new AntiphishingLinkView();
            mailBehaviorHandler = new MailBehaviorHandler(this, new DesktopAvatarManager(Program.AvatarManager), avatarCache);
            imBehaviorHandler = new IMMessageBehaviorHandler(this, new DesktopAvatarManager(Program.AvatarManager), avatarCache);
            markAsReadInterval = Program.Settings.MarkInterval * 1000;

            // The page's callbacks: the functions registered with RegisterHandler, the message
            // frames starting to load (each given its message's body) and the document changing.
            webBrowser.AddMessageReceiveDelegate(CefWebBrowserEx.FunctionCallbackMessage, webBrowser_JsFunctionCallback);
            webBrowser.FrameDocumentHandler = GetFrameDocument;
            webBrowser.LoadStarted += webBrowser_LoadStarted;
            webBrowser.DocumentChange += WebBrowser_DocumentChange;
            webBrowser.LoadEnd += webBrowser_LoadEnd;
            webBrowser.BeforeBrowse += webBrowser_BeforeBrowse;
        }

        /// <summary>Raised when an address of a header is clicked.</summary>
        public event EventHandler<ContactAddressClickedEventArgs> ContactAddressClicked;

        /// <summary>The browser the page is shown in.</summary>
        public CefWebBrowserEx WebBrowser => webBrowser;

        /// <summary>The window dialogs are shown over; the pane's form when not set.</summary>
        public IWin32Window DialogOwner { get; set; }

        /// <summary>Links, addresses and attachments don't act (a preview).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The pane is a message's own window (formMail), not the main window's.</summary>
        public bool IsSeparateWindow { get; set; }

        /// <summary>Shown mails are marked read (after the MarkInterval setting); turned off by marking one unread from the list.</summary>
        public bool AllowAutoMarkAsRead { get; set; } = true;

        /// <summary>The header tells the folder a mail is in (mails from several folders are shown).</summary>
        public bool ShowFolderInHeader { get; set; }

        /// <summary>A conversation's drafts are shown expanded.</summary>
        public bool ExpandDraft { get; set; }

        /// <summary>A conversation's sent mails are shown expanded.</summary>
        public bool ExpandSent { get; set; }

        /// <summary>A conversation's unread mails are shown expanded.</summary>
        public bool ExpandUnread { get; set; } = true;

        /// <summary>A conversation is shown as its mails one under the other (else only the mail given).</summary>
        public bool UseConversations
        {
            get => useConversations;
            set => useConversations = value;
        }

        /// <summary>The page's zoom factor, 1 for 100%.</summary>
        public double Zoom
        {
            get => zoom;
            set
            {
                zoom = value <= 0 ? 1 : value;
                if (htmlLoaded)
                    ExecuteJavaScriptWithTest("document.body.style.zoom = " + zoom.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";");
            }
        }

        /// <summary>The messages shown, by their id in the page.</summary>
        public IReadOnlyDictionary<string, MessageDisplayInfo> DisplayedMessages => displayedMessages;

        /// <summary>The mail shown alone; null when a conversation or nothing is shown.</summary>
        public IMail CurrentMail => currentMail;

        /// <summary>The conversation shown; null when a single mail or nothing is shown.</summary>
        public ConversationItem CurrentConversation => currentConversation;

        /// <summary>The balloons of the addresses and attachments the pointer is over.</summary>
        internal BalloonManager BalloonManager => balloonManager;

        /// <summary>The page as HTML (what the browser holds).</summary>
        public string DocumentHtml { get; private set; } = string.Empty;

        /// <summary>Shows the mail (nothing for null).</summary>
        public void Refresh(IMail mail)
        {
            // The same mail shown anew keeps what was done in the pane (pictures let through...).
            bool same = currentConversation == null && mail != null && currentMail != null && GetMailId(mail) == GetMailId(currentMail);
            currentConversation = null;
            currentMail = mail;
            currentTranscripts.Clear();
            if (!same)
                showAllMessages = false;
            refresh(!same);
        }

        /// <summary>Shows the conversation's mails (nothing for null).</summary>
        public void Refresh(ConversationItem conversation)
        {
            // The same conversation shown anew keeps what was done in the pane.
            bool same = conversation != null && Equals(conversation, currentConversation);
            currentMail = null;
            currentConversation = conversation;
            currentTranscripts.Clear();
            if (!same)
                showAllMessages = false;
            refresh(!same);
        }

        /// <summary>Shows what is shown anew (a setting or the mails changed).</summary>
        public void ForceRefresh()
        {
            avatarCache.Clear();
            refresh(false);
        }

        /// <summary>Shows one message anew (its content reloaded); a mail whose password is asked for is decoded again, asking it.</summary>
        internal void RefreshMessage(MessageDisplayInfo info)
        {
            var mailInfo = info as MailDisplayInfo;
            if (mailInfo?.AskForEncryptionPassword == true)
                displayedMessages[GetInfoId(info)] = mailInfo = CreateDisplayInfo(mailInfo.OriginalMail, true);
            refresh(false);
            if (mailInfo != null)
                mailInfo.AskForEncryptionPassword = false;
            if (mailInfo?.Decoder != null)
                refreshCryptoInfo(mailInfo.Decoder, GetInfoId(mailInfo));
        }

        /// <summary>The mail kept in place of a stored one (its attachments removed) is shown in its place.</summary>
        private void ReplaceMail(MailItem mail, MailItem replacement)
        {
            if ((currentMail as MailItem)?.Id == mail.Id)
                currentMail = replacement;
            if (currentConversation != null)
                currentConversation = new ConversationItem(currentConversation.Folder, currentConversation.ConversationId, currentConversation.MailItems.Select(m => m.Id == mail.Id ? replacement : m));
        }

        /// <summary>The window dialogs are shown over.</summary>
        internal IWin32Window GetDialogOwner()
        {
            return DialogOwner ?? ParentForm;
        }

        #region Page

        /// <summary>
        /// Builds the page of what is shown: the mails of the conversation (or the mail), each with
        /// its header, banners, attachments and body. newContent: a different mail or conversation
        /// is shown (the state kept of the previous one is dropped).
        /// </summary>
        private void refresh(bool newContent)
        {
            balloonManager.HideBalloon();
            timerMarkRead.Stop();
            mailsToMarkAsRead.Clear();

            var previous = newContent ? new Dictionary<string, MessageDisplayInfo>() : new Dictionary<string, MessageDisplayInfo>(displayedMessages);
            foreach (var cancellation in messageCancellations.Values)
                cancellation.Cancel();
            messageCancellations.Clear();
            displayedMessages.Clear();
            allMessages.Clear();
            messageAttachments.Clear();
            messageBodies.Clear();
            pgpBlocks.Clear();
            if (newContent)
                expandedMessages.Clear();
            currentMessageInfo = null;

            var mails = new List<IMail>();
            if (currentConversation != null)
                mails.AddRange(currentConversation.MailItems);
            else if (currentMail != null)
                mails.Add(currentMail);

            foreach (var mail in mails)
            {
                string id = GetMailId(mail);
                if (!previous.TryGetValue(id, out var info))
                    info = CreateDisplayInfo(mail);
                displayedMessages[id] = info;
                allMessages.Add(info);
            }
            foreach (var info in currentTranscripts)
            {
                displayedMessages[GetInfoId(info)] = info;
                allMessages.Add(info);
            }
            currentMessageInfo = allMessages.LastOrDefault();

            var html = new StringWriter();
            var js = new StringBuilder();
            WritePage(html, js);
            DocumentHtml = html.ToString();
            documentScript = js.ToString();
            ShowDocument();
        }

        /// <summary>
        /// Gives the browser the page (once it has its window): its document (whose messages'
        /// frames, loading, mark their mails read), then the functions the page calls back, the
        /// script of its messages and the pending highlight.
        /// </summary>
        private void ShowDocument()
        {
            htmlLoaded = false;
            if (webBrowser.Browser == null)
                return;
            webBrowser.Browser.GetMainFrame().Url = PageUrl;
            webBrowser.SetDocumentHtml(DocumentHtml);
            htmlLoaded = true;
            RegisterHandler(OnActionLinkClick, ActionLinkClickFunction, "href", "messageId");
            ExecuteJavaScriptWithTest(documentScript);
            if (afterLoadSearchTextAction != null)
                HighlightText(afterLoadSearchTextAction(), afterLoadSearchExact);
        }

        /// <summary>The mail as shown: a signed or encrypted one decoded, a passphrase asked only when interactive.</summary>
        private MailDisplayInfo CreateDisplayInfo(IMail mail, bool interactive = false)
        {
            if (DecoderFactory.IsDecoderNeeded(mail))
                mail = UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(mail, Program.SecurityManager, Program.PassphraseSource, new UI.Security.PassphraseSourceUIInteraction(GetDialogOwner(), false), interactive).GetAwaiter().GetResult();
            var info = new MailDisplayInfo(this, mail) { AskForEncryptionPassword = interactive };
            var item = info.MailItem;
            var from = info.MailEnvelope.From;
            // Pictures are shown for a mail unblocked before and for senders in the whitelist.
            info.DisplayUnsafeContent = (item != null && (item.Flags & MailFlags.UnsafeContentUnblocked) != 0)
                || Program.AccountManager.UnsafeContentWhitelistFolder.ContactItems.Any(c => c.Card.Emails.Any(e => string.Equals(e, from.Address, StringComparison.OrdinalIgnoreCase)));
            info.DisplayTrackingPixel = false;
            info.LoadUnreferencedAttachments = true;
            return info;
        }

        /// <summary>A mail is shown expanded when it is the newest, asked for, or of the kinds expanded.</summary>
        private bool IsExpanded(MessageDisplayInfo info)
        {
            if (info is IMMessageDisplayInfo || allMessages.Count <= 1 || info == allMessages[allMessages.Count - 1])
                return true;
            string id = GetMailId(info.Mail);
            if (expandedMessages.Contains(id))
                return true;
            var item = (info as MailDisplayInfo)?.MailItem;
            if (item == null)
                return false;
            return (ExpandUnread && item.IsUnread) || (ExpandDraft && item.IsDraft) || (ExpandSent && item.Folder?.SpecialType == SpecialFolderType.Sent);
        }

        private void WritePage(TextWriter html, StringBuilder js)
        {
            mainCss ??= ReadResource("ControlMessageDetail.ControlMessageDetail.css");
            pageScript ??= ReadResource("SharedJS.Highlightor.js") + Environment.NewLine + ReadResource("ControlMessageDetail.ControlMessageDetail.js");

            html.WriteLine("<!DOCTYPE html>");
            html.WriteLine("<html><head><meta charset='utf-8'/>");
            html.Write("<style>");
            html.Write(mainCss);
            html.Write(updateMainCss());
            html.WriteLine("</style>");
            html.Write("<script>");
            html.Write(pageScript);
            html.WriteLine("</script>");
            html.WriteLine("</head><body>");
            html.Write("<div id='scroll_container'><div id='main' conversation='");
            html.Write(useConversations && allMessages.Count > 1 ? "yes" : "no");
            html.WriteLine("'>");
            if (currentConversation?.MailItems.Count > 1)
                html.WriteLine("<div id='conversation_switch' tabindex='0'></div>");

            // A long conversation shows its last mails; the older ones come with "previous".
            const int shownAtFirst = 10;
            int first = showAllMessages ? 0 : Math.Max(0, allMessages.Count - shownAtFirst);
            if (first > 0)
            {
                html.Write("<div id='previous_topPart'><a id='previous_text' href='' onclick='if (typeof needLoadMessages !== \"undefined\") needLoadMessages(); return false;'>");
                html.Write(HtmlConversion.HtmlConversion.HtmlEscape(string.Format(Resources.UI.Controls_base.PreviousMessages, first)));
                html.WriteLine("</a></div>");
            }

            for (int i = first; i < allMessages.Count; i++)
            {
                if (i > first)
                    html.WriteLine("<hr/>");
                WriteMessage(allMessages[i], html, js);
            }

            html.WriteLine("</div></div>");
            html.WriteLine("<script>var isLoaded = true;</script>");
            html.WriteLine("</body></html>");
        }

        private void WriteMessage(MessageDisplayInfo info, TextWriter html, StringBuilder js)
        {
            string id = GetInfoId(info);
            string encodedId = HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(id);
            var mailInfo = info as MailDisplayInfo;
            string body = GetBodyHtml(info);
            var attachments = LoadAttachments(info);
            messageAttachments[id] = attachments;
            // Its attachments are written in the page: its frame's load doesn't add them again.
            info.IsLoaded = true;

            html.Write("<div class='mail_container' id='");
            html.Write(encodedId);
            html.Write("' expanded='");
            html.Write(IsExpanded(info) ? "yes" : "no");
            html.WriteLine("'>");

            GetHandler(info).WriteMessageHeader(info, id, html, js);

            // The banners that apply are shown in the page as written (class 'shown') and by the
            // script, for a browser that runs it.
            var shown = new HashSet<string>();
            if (info.AttemptedURLs.Count > 0)
                shown.Add("info_unsafe_content");
            if (info.AttemptedTrackingProviders.Count > 0)
                shown.Add("info_tracking_pixel");
            var item = mailInfo?.MailItem;
            if (item != null)
            {
                if (item.Headers.ContainsKey("Disposition-Notification-To") && (item.Flags & (MailFlags.OutNoMDNSentFlagged | MailFlags.MDNSent)) == 0 && !item.IsDraft)
                    shown.Add("info_receipt");
                if (ListUnsubscribeHelper.TryGetListUnsubscribeUri(item.Headers, out _, out bool leaveMode))
                    shown.Add(leaveMode ? "info_leave_google_group" : "info_unsubscribe");
                if (!string.IsNullOrEmpty(item.Notes))
                    shown.Add("message_note");
                if (mailInfo.NotDownloaded)
                    shown.Add("info_download_message");
            }
            // A signed or encrypted mail's banners; an encrypted one not decrypted asks for its password.
            var crypto = mailInfo?.Decoder != null ? BaseCommonOperations.GetCryptoInfo(mailInfo.Decoder) : new Dictionary<string, string>();
            shown.UnionWith(crypto.Keys);
            if (mailInfo?.Decoder == null && (info.Mail.MimeMessage?.Body is MimeKit.Cryptography.MultipartEncrypted || body.Contains("-----BEGIN PGP MESSAGE-----")))
                shown.Add("info_encryption_password");
            if (attachments.Count > 0)
                shown.Add("attachments");

            html.WriteLine("<div class='additional_info_container'>");
            html.Write(MarkShownInfo(getAdditionalInfoHtml(crypto.TryGetValue("info_signed", out var signed) ? signed : "", crypto.TryGetValue("info_encrypted", out var encrypted) ? encrypted : ""), shown));
            html.WriteLine("</div>");
            foreach (var name in shown)
                js.AppendLine("if (typeof(showAdditionalInfo) !== 'undefined') showAdditionalInfo('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(id) + "', '" + name + "');");

            if (attachments.Count > 0)
            {
                html.Write("<div class='attachments_list' id='attachments_");
                html.Write(encodedId);
                html.WriteLine("'>");
                for (int i = 0; i < attachments.Count; i++)
                    WriteAttachment(html, id, i, attachments[i]);
                html.WriteLine("</div>");
            }

            // The body is the message's frame (its document GetFrameDocument); a collapsed message's
            // frame loads when it is expanded.
            messageBodies[id] = body;
            html.Write("<iframe class='mail_body' id='body_");
            html.Write(encodedId);
            html.Write(IsExpanded(info) ? "' src='" : "' data-src='");
            html.Write(HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(MessageUrlScheme + id + "/"));
            html.WriteLine("' scrolling='no'></iframe>");
            html.WriteLine("</div>");
        }

        private static void WriteAttachment(TextWriter html, string messageId, int index, Attachment attachment)
        {
            string attachmentId = HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(messageId + "/" + index);
            html.Write("<div class='attachment");
            html.Write(attachment is ReceivedCloudAttachment ? " cloud_attachment" : string.Empty);
            html.Write("' attachmentID='");
            html.Write(attachmentId);
            html.Write("' tabindex='0' draggable='true'><span class='attachment_name'>");
            html.Write(HtmlConversion.HtmlConversion.HtmlEscape(attachment.DisplayName ?? string.Empty));
            html.Write("</span> <span class='attachment_size'>");
            html.Write(HtmlConversion.HtmlConversion.HtmlEscape(Utils.BaseTextHelpers.SizeToString(attachment.Size, false)));
            html.WriteLine("</span></div>");
        }

        /// <summary>Adds the class 'shown' to the banners (additional_info blocks) named.</summary>
        private static string MarkShownInfo(string infoHtml, ICollection<string> shown)
        {
            foreach (var name in shown)
                infoHtml = infoHtml.Replace("class='additional_info " + name + "'", "class='additional_info " + name + " shown'");
            return infoHtml;
        }

        /// <summary>The style of a message's frame (its body's document).</summary>
        private const string FrameCss = "body { margin: 0; padding: 8px 0; overflow-wrap: break-word; font-family: -apple-system, Helvetica, sans-serif; } .plain_text { white-space: pre-wrap; font-family: monospace; } .quote_toggle { cursor: pointer; } .quote_toggle::before { content: '\\2026'; } blockquote[collapsed] { display: none; } .highlight { background: #ffe066; color: #000; }";

        /// <summary>The document of a message's frame (message:ID/): its body, with the notices' style; null for no message shown.</summary>
        private string GetFrameDocument(string url)
        {
            string id = getMessageIdFromUrl(url);
            if (!messageBodies.TryGetValue(id, out var body))
                return null;
            return "<!DOCTYPE html><html><head><meta charset='utf-8'/><style>" + FrameCss + "</style><style id='" + UI.Security.PGPUserInterface.PgpCssId + "'>" + UI.Security.PGPUserInterface.GetCSS(this) + "</style></head><body"
                + (displayedMessages.TryGetValue(id, out var info) && IsImip(info.Mail) ? " class='imip'" : string.Empty) + ">" + body + "</body></html>";
        }

        /// <summary>
        /// The body of a mail as HTML (a plain-text body escaped, its OpenPGP blocks read), without
        /// its scripts; outside pictures are left out (their addresses noted for the banner) unless
        /// unsafe content is shown, tracking pixels unless they are let through.
        /// </summary>
        private string GetBodyHtml(MessageDisplayInfo info)
        {
            var message = info.Mail.MimeMessage;
            string html = message?.HtmlBody;
            if (html == null)
            {
                string text = message?.TextBody ?? string.Empty;
                html = "<div class='plain_text'>" + PgpBlockRegex.Replace(HtmlConversion.HtmlConversion.HtmlEscape(text), block => GetPgpBlockHtml(info, block.Value)).Replace("\r\n", "\n").Replace("\n", "<br/>") + "</div>";
            }
            else
            {
                var match = BodyRegex.Match(html);
                if (match.Success)
                    html = match.Groups["body"].Value;
            }
            html = ScriptRegex.Replace(html, string.Empty);

            info.AttemptedURLs.Clear();
            info.AttemptedTrackingProviders.Clear();
            return ImageTagRegex.Replace(html, tag =>
            {
                var source = ImageSourceRegex.Match(tag.Value);
                if (!source.Success)
                    return tag.Value;
                string url = WebUtility.HtmlDecode(source.Groups["url"].Value);
                if (!url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                    return tag.Value;
                bool trackingPixel = ImageSizeRegex.IsMatch(tag.Value);
                if (trackingPixel ? info.DisplayTrackingPixel : info.DisplayUnsafeContent)
                    return tag.Value;
                if (trackingPixel)
                    info.AttemptedTrackingProviders.Add(Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : url);
                else
                    info.AttemptedURLs.Add(url);
                return string.Empty;
            });
        }

        /// <summary>
        /// An OpenPGP block of a text body (escaped) as its text under its notice, whose link
        /// (pgp:ACTION/MESSAGE/BLOCK) opens its signature or encryption window; the block as it
        /// is when it can't be read (its passphrase is asked only when the mail's password is).
        /// </summary>
        private string GetPgpBlockHtml(MessageDisplayInfo info, string escapedBlock)
        {
            PGPDecodedMessage decoded;
            try
            {
                bool interactive = (info as MailDisplayInfo)?.AskForEncryptionPassword == true;
                decoded = SMimeDecoder.DecodeInline(WebUtility.HtmlDecode(escapedBlock), Program.SecurityManager, interactive ? new UI.Security.PassphraseSourceUIInteraction(GetDialogOwner(), false) : Program.PassphraseSource, interactive);
            }
            catch (Exception e) when (e is OperationCanceledException || e is UnauthorizedAccessException || e is Org.BouncyCastle.Bcpg.OpenPgp.PgpException || e is MimeKit.Cryptography.PrivateKeyNotFoundException || e is FormatException || e is System.IO.IOException)
            {
                return escapedBlock;
            }
            string messageId = GetInfoId(info), blockId = "b" + pgpBlocks.Count;
            pgpBlocks[messageId + "/" + blockId] = decoded;
            bool signed = decoded.SignerKeyId != null;
            string action = signed ? (decoded.SignatureValid ? "signed_by" : "signature_warning") : "encrypted";
            string notice = signed ? string.Format(Resources.Security_base.SignedBy, Program.SecurityManager.FindPgpCertificateByKeyId(decoded.SignerKeyId.Value, PgpCertificateFindOptions.IncludeSubkeys)?.FriendlyName)
                : Resources.Security_base.EncryptedFor + " " + string.Join(", ", decoded.RecipientKeyIds.Select(k => Program.SecurityManager.FindPgpCertificateByKeyId(k, PgpCertificateFindOptions.IncludeSubkeys)?.FriendlyName ?? k.ToString("X16")));
            return "<div class='pgp_notice" + (signed && !decoded.SignatureValid ? " pgp_warning" : string.Empty) + "'><span class='pgp_icon image_" + (!signed ? "encrypt" : decoded.SignatureValid ? "sign" : "warning")
                + "'></span><a href='" + UI.Security.PGPUserInterface.GetAddressPrefix() + ":" + action + "/" + Uri.EscapeDataString(messageId) + "/" + blockId + "'>" + HtmlConversion.HtmlConversion.HtmlEscape(notice) + "</a></div>"
                + HtmlConversion.HtmlConversion.HtmlEscape(decoded.Text);
        }

        private IReadOnlyList<Attachment> LoadAttachments(MessageDisplayInfo info)
        {
            if (info.View == null)
                return new Attachment[0];
            var attachments = Task.Run(() => info.Mail.LoadAttachmentsAsync(info.View)).GetAwaiter().GetResult();
            return attachments ?? (IReadOnlyList<Attachment>)new Attachment[0];
        }

        private static string ReadResource(string name)
        {
            using (var stream = typeof(ControlMessageDetail).Assembly.GetManifestResourceStream("MailClient.UI.Controls." + name))
            {
                if (stream == null)
                    return string.Empty;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>The id of a mail in the page: its id in the store, else its Message-ID.</summary>
        internal static string GetMailId(IMail mail)
        {
            if (mail == null)
                return string.Empty;
            mail = (mail as ICryptographicDecoder)?.OriginalMail ?? mail;
            string id = (mail as MailItem)?.Id ?? mail.Envelope.MessageId.Id ?? string.Empty;
            return Regex.Replace(id, @"[^A-Za-z0-9_.@-]", "_");
        }

        /// <summary>The message id of a message frame's address (message:ID/...); empty for other addresses.</summary>
        private static string getMessageIdFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith(MessageUrlScheme, StringComparison.OrdinalIgnoreCase))
                return string.Empty;
            string rest = url.Substring(MessageUrlScheme.Length).TrimStart('/');
            int end = rest.IndexOf('/');
            return end < 0 ? rest : rest.Substring(0, end);
        }

        internal bool tryGetMail(string messageId, out MailDisplayInfo info)
        {
            info = null;
            if (messageId != null && displayedMessages.TryGetValue(messageId, out var value))
                info = value as MailDisplayInfo;
            return info != null;
        }

        private CancellationToken GetMessageCancellationToken(string messageId)
        {
            if (!messageCancellations.TryGetValue(messageId, out var source))
                messageCancellations[messageId] = source = new CancellationTokenSource();
            return source.Token;
        }

        /// <summary>A message's frame (its body's document); null when the page has no such frame.</summary>
        internal CefFrame getFrameByMessageId(string messageId)
        {
            return webBrowser.Browser?.GetFrame(MessageUrlScheme + messageId + "/");
        }

        /// <summary>Runs a script of the page (nothing before a page is shown).</summary>
        private void ExecuteJavaScriptWithTest(string script)
        {
            if (!string.IsNullOrEmpty(script) && !IsDisposed)
                Marshalling.SafeBeginInvoke(this, () => webBrowser.ExecuteJavaScript(script));
        }

        /// <summary>Runs a script of the page that must find it loaded (its functions are checked by the script itself).</summary>
        private void ExecuteJavaScriptWithTestAssert(string script)
        {
            ExecuteJavaScriptWithTest(script);
        }

        /// <summary>Gives a message frame the functions the page gives its frames (setMyAddressesForFrame...).</summary>
        private void applyFrameJS(CefFrame frame)
        {
            frame.ExecuteJavaScript("if (typeof(parent.applyFrame) !== 'undefined') parent.applyFrame(window);", frame.Url, 0);
        }

        /// <summary>The message's headers can be read: its banners are shown.</summary>
        private void OnMessageHeadersReady(MailDisplayInfo info, string messageId)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                var item = info.MailItem;
                if (item != null && item.Headers.ContainsKey("Disposition-Notification-To") && (item.Flags & (MailFlags.OutNoMDNSentFlagged | MailFlags.MDNSent)) == 0)
                    ExecuteJavaScriptWithTest("showAdditionalInfo('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId) + "', 'info_receipt');");
            });
        }

        /// <summary>Adds the attachments to the message's attachment area.</summary>
        private void addAttachments(string messageId, IReadOnlyList<Attachment> attachments)
        {
            messageAttachments[messageId] = attachments;
            var js = new StringBuilder();
            for (int i = 0; i < attachments.Count; i++)
            {
                js.Append("addAttachment('").Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId)).Append("', '")
                    .Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId + "/" + i)).Append("', '")
                    .Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(attachments[i].DisplayName ?? string.Empty)).Append("', '")
                    .Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(Utils.BaseTextHelpers.SizeToString(attachments[i].Size, false))).Append("');");
            }
            ExecuteJavaScriptWithTestAssert(js.ToString());
        }

        #endregion

        #region Attachments

        /// <summary>The attachments of ids "messageId/index" joined with ';'.</summary>
        private List<Attachment> getAttachmentsFromAttachmentIds(string attachmentIds)
        {
            var result = new List<Attachment>();
            foreach (var attachmentId in (attachmentIds ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = attachmentId.LastIndexOf('/');
                if (separator <= 0 || !int.TryParse(attachmentId.Substring(separator + 1), out int index))
                    continue;
                if (messageAttachments.TryGetValue(attachmentId.Substring(0, separator), out var attachments) && index >= 0 && index < attachments.Count)
                    result.Add(attachments[index]);
            }
            return result;
        }

        /// <summary>The message of the first of the attachment ids; null when it is not shown.</summary>
        private MailDisplayInfo getMailDisplayInfoFromAttachmentIds(string attachmentIds)
        {
            var first = (attachmentIds ?? string.Empty).Split(';')[0];
            int separator = first.LastIndexOf('/');
            return separator > 0 && tryGetMail(first.Substring(0, separator), out var info) ? info : null;
        }

        /// <summary>The attachments the attachment menu is for: the selected ones, else all of its message.</summary>
        private List<Attachment> GetMenuAttachments(bool all)
        {
            string messageId = menuAttachment.Tag as string;
            if (!all && selectedAttachmentIDs.Length > 0)
                return getAttachmentsFromAttachmentIds(string.Join(";", selectedAttachmentIDs));
            return messageId != null && messageAttachments.TryGetValue(messageId, out var attachments) ? attachments.ToList() : new List<Attachment>();
        }

        private string GetMenuSenderAddress()
        {
            return tryGetMail(menuAttachment.Tag as string ?? string.Empty, out var info) ? info.MailEnvelope.From.Address : null;
        }

        private void menuItemOpenAttachments_Click(object sender, EventArgs e)
        {
            foreach (var attachment in GetMenuAttachments(false))
                CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), attachment, GetMenuSenderAddress());
        }

        private void menuItemPreviewAttachments_Click(object sender, EventArgs e)
        {
            var attachments = GetMenuAttachments(false);
            if (attachments.Count > 0)
                UI.Attachments.CommonOperations.PreviewAttachments(GetDialogOwner(), attachments);
        }

        private void menuItemSaveAttachments_Click(object sender, EventArgs e)
        {
            CommonOperations.SaveAttachments(GetDialogOwner(), GetMenuAttachments(false));
        }

        private void menuItemSaveAllAttachments_Click(object sender, EventArgs e)
        {
            CommonOperations.SaveAttachments(GetDialogOwner(), GetMenuAttachments(true));
        }

        private void menuItemOpenAllAttachments_Click(object sender, EventArgs e)
        {
            foreach (var attachment in GetMenuAttachments(true))
                CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), attachment, GetMenuSenderAddress());
        }

        /// <summary>Forwards the attachments in a new mail.</summary>
        private void menuItemCopyAttachments_Forward(object sender, EventArgs e)
        {
            var attachments = GetMenuAttachments(false);
            if (attachments.Count == 0)
                return;
            var form = formSendMail.CreateNew(string.Empty, getAccount());
            form.AddAttachments(attachments);
            form.Show();
        }

        /// <summary>Copies the attachments to the clipboard as files.</summary>
        private void menuItemCopyAttachments_Click(object sender, EventArgs e)
        {
            var attachments = GetMenuAttachments(false);
            if (attachments.Count > 0)
                Clipboard.SetDataObject(MailAttachmentDataObject.Create(attachments), true);
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            string ids = selectedAttachmentIDs.Length > 0 ? string.Join(";", selectedAttachmentIDs) : null;
            removeAttachments(ids);
        }

        private void menuItemSelectAll_Click(object sender, EventArgs e)
        {
            string messageId = menuAttachment.Tag as string;
            if (messageId != null && messageAttachments.TryGetValue(messageId, out var attachments))
            {
                selectedAttachmentIDs = Enumerable.Range(0, attachments.Count).Select(i => messageId + "/" + i).ToArray();
                ExecuteJavaScriptWithTest("if (typeof(selectAllAttachments) !== 'undefined') selectAllAttachments('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId) + "');");
            }
        }

        /// <summary>Asks whether a mail may be changed (its attachments removed).</summary>
        private bool AskMailEdit()
        {
            return MailClient.Common.UI.MessageBox.Show(GetDialogOwner(), Resources.UI.Controls_base.RemoveAttachmentsQuestion, Resources.UI.Controls_base.RemoveAttachments, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        #endregion

        #region Page callbacks

        /// <summary>An info: or action: link of the page was clicked (href, message id).</summary>
        private void OnActionLinkClick(CefProcessMessage message, CefListValue messageArguments)
        {
            OpenLink(messageArguments.GetString(1), messageArguments.GetString(2));
        }

        /// <summary>
        /// What a link of the page does: info:ACTION/ and action:ACTION/ run the message's
        /// action, mailto: opens the composer, http(s) the system browser.
        /// </summary>
        public void OpenLink(string url, string messageId)
        {
            if (string.IsNullOrEmpty(url))
                return;
            if (url.StartsWith(UI.Security.PGPUserInterface.GetAddressPrefix() + ":", StringComparison.OrdinalIgnoreCase))
            {
                var address = new Uri(url);
                string block = UI.Security.PGPUserInterface.GetEmailMessageId(address) + "/" + UI.Security.PGPUserInterface.GetBlockId(address);
                if (pgpBlocks.TryGetValue(block, out var decoded) && displayedMessages.TryGetValue(UI.Security.PGPUserInterface.GetEmailMessageId(address), out var pgpInfo))
                    UI.Security.PGPUserInterface.HandleAction(GetDialogOwner(), address, decoded, pgpInfo);
                return;
            }
            foreach (var scheme in new[] { "info:", "action:" })
            {
                if (url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
                {
                    string action = url.Substring(scheme.Length).Split('/')[0];
                    if (displayedMessages.TryGetValue(messageId ?? string.Empty, out var info))
                        GetHandler(info).PerformAction(info, action, messageId);
                    return;
                }
            }
            if (url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                var email = new MailtoUriParser(url.Substring(7)).GetValidToAddresses().FirstOrDefault();
                if (email != null)
                    formSendMail.CreateNew(email.ToString(), getAccount()).Show();
                return;
            }
            if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                UIUtils.OpenUrl(url);
        }

        /// <summary>A message's action arrow (args: message id, x, y): its menu of operations.</summary>
        private void OnActionContextMenu(CefProcessMessage message, CefListValue messageArguments)
        {
            ShowMessageMenu(messageArguments.GetString(1), messageArguments.Count > 3 ? new Point(ScaleUtils.Scale(this, (int)messageArguments.GetDouble(2)), ScaleUtils.Scale(this, (int)messageArguments.GetDouble(3))) : (Point?)null);
        }

        /// <summary>A right-click on a message's header (args: message id, x, y): its menu of operations.</summary>
        private void OnHeaderContextMenu(CefProcessMessage message, CefListValue messageArguments)
        {
            ShowMessageMenu(messageArguments.GetString(1), messageArguments.Count > 3 ? new Point(ScaleUtils.Scale(this, (int)messageArguments.GetDouble(2)), ScaleUtils.Scale(this, (int)messageArguments.GetDouble(3))) : (Point?)null);
        }

        /// <summary>A right-click on an invitation in a message (args: message id).</summary>
        private void OnImipContextMenu(CefProcessMessage message, CefListValue messageArguments)
        {
            ShowMessageMenu(messageArguments.GetString(1), null);
        }

        /// <summary>
        /// The menu of a message's operations: reply, reply all, forward (as original, resend, as
        /// attachment), mark read or unread, flag, move, copy, junk, archive, delete, save as,
        /// print, view source, header and properties, create an event or a task from it.
        /// </summary>
        internal ContextMenuStrip GetMessageMenu(string messageId)
        {
            tryGetMail(messageId, out var info);
            contextMenuMailItem = info?.MailItem;
            menuMessage.Items.Clear();
            if (info == null)
                return menuMessage;
            var item = info.MailItem;
            menuMessage.Items.Add(Resources.UI.Controls_base.Reply, null, (s, e) => reply(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.ReplyAll, null, (s, e) => replyAll(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.Forward, null, (s, e) => forward(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.ForwardAsOriginal, null, (s, e) => forwardAsOriginal(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.Resend, null, (s, e) => Resend(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.ForwardAsAttachment, null, (s, e) => forwardAsAttachment(messageId));
            if (item != null)
            {
                menuMessage.Items.Add("-");
                if (item.IsUnread)
                    menuMessage.Items.Add(Resources.UI.Controls_base.MarkAsRead, null, (s, e) => markAsRead(messageId));
                else
                    menuMessage.Items.Add(Resources.UI.Controls_base.MarkAsUnread, null, (s, e) => markAsUnread(messageId));
                menuMessage.Items.Add(Resources.UI.Controls_base.FollowUp, null, (s, e) => followUp(messageId));
                menuMessage.Items.Add(Resources.UI.Controls_base.MoveToFolder, null, (s, e) => moveOrCopyToFolder(messageId, true));
                menuMessage.Items.Add(Resources.UI.Controls_base.CopyToFolder, null, (s, e) => moveOrCopyToFolder(messageId, false));
                menuMessage.Items.Add(Resources.UI.Controls_base.Junk, null, (s, e) => MoveToJunk(messageId, MoveToSpamCommand.MoveToSpamType.Spam));
                menuMessage.Items.Add(Resources.UI.Controls_base.Archive, null, (s, e) => MoveToArchive());
                menuMessage.Items.Add(Resources.UI.Controls_base.Delete, null, (s, e) => delete(messageId));
            }
            menuMessage.Items.Add("-");
            menuMessage.Items.Add(Resources.UI.Controls_base.SaveAs, null, (s, e) => saveas(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.Print, null, (s, e) => print(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.ViewSource, null, (s, e) => viewSource(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.ViewHeader, null, (s, e) => viewHeader(messageId));
            menuMessage.Items.Add(Resources.UI.Forms.Properties, null, (s, e) => viewProperties(messageId));
            menuMessage.Items.Add("-");
            menuMessage.Items.Add(Resources.UI.Controls_base.CreateMeeting, null, (s, e) => createMeeting(messageId));
            menuMessage.Items.Add(Resources.UI.Controls_base.CreateTask, null, (s, e) => createTask(messageId));
            return menuMessage;
        }

        private void ShowMessageMenu(string messageId, Point? location)
        {
            var menu = GetMessageMenu(messageId);
            if (menu.Items.Count == 0)
                return;
            balloonManager.HideBalloon();
            menu.Show(webBrowser, location ?? webBrowser.PointToClient(MousePosition));
        }

        /// <summary>The light or dark page was chosen: the page is made anew in its colours.</summary>
        private void OnThemeSwitched(CefProcessMessage message, CefListValue messageArguments)
        {
            refresh(false);
        }

        /// <summary>A message of a conversation was expanded (args: message id): it is marked read.</summary>
        private void OnMessageExpanded(CefProcessMessage message, CefListValue messageArguments)
        {
            string messageId = messageArguments.GetString(1);
            if (string.IsNullOrEmpty(messageId))
                return;
            expandedMessages.Add(messageId);
            if (displayedMessages.TryGetValue(messageId, out var info))
                markMailAsRead(info);
        }

        private void OnMessageCollapsed(CefProcessMessage message, CefListValue messageArguments)
        {
            string messageId = messageArguments.GetString(1);
            if (!string.IsNullOrEmpty(messageId))
                expandedMessages.Remove(messageId);
        }

        /// <summary>"Previous messages" was clicked: every mail of the conversation is shown.</summary>
        private void OnNeedLoadMessages(CefProcessMessage message, CefListValue messageArguments)
        {
            showAllMessages = true;
            refresh(false);
        }

        private void OnNeedReloadWithScrollToTop(CefProcessMessage message, CefListValue messageArguments)
        {
            refresh(false);
            ExecuteJavaScriptWithTest("window.scrollTo(0, 0);");
        }

        private void OnBrowserScroll(CefProcessMessage message, CefListValue messageArguments)
        {
            balloonManager.HideBalloon();
            Marshalling.SafeBeginInvoke(this, () => antiphishingLinkView.Hide());
        }

        /// <summary>A message's header is dragged (args: message id): the mail is dragged.</summary>
        private void OnHeaderDrag(CefProcessMessage message, CefListValue messageArguments)
        {
            if (tryGetMail(messageArguments.GetString(1), out var info) && info.MailItem != null)
                DoDragDrop(new DataObject(typeof(MailItem).FullName, new List<MailItem> { info.MailItem }), DragDropEffects.Move | DragDropEffects.Copy);
        }

        /// <summary>A pinch changes the zoom (args: zoom factor).</summary>
        private void OnTouchZoomChanging(CefProcessMessage message, CefListValue messageArguments)
        {
            double factor = messageArguments.GetDouble(1);
            if (factor > 0)
                Zoom = factor;
        }

        private void OnTouchZoomBegin(CefProcessMessage message, CefListValue messageArguments)
        {
            balloonManager.HideBalloon();
        }

        private void OnFrameGotFocus(CefProcessMessage message, CefListValue messageArguments)
        {
            ExecuteJavaScriptWithTest("document.getElementById('scroll_container').classList.add('scroll_container_focused');");
        }

        private void OnFrameLostFocus(CefProcessMessage message, CefListValue messageArguments)
        {
            ExecuteJavaScriptWithTest("document.getElementById('scroll_container').classList.remove('scroll_container_focused');");
        }

        /// <summary>The page switched between the conversation and the single mail.</summary>
        private void OnConversationModeChanged(CefProcessMessage message, CefListValue messageArguments)
        {
            useConversations = !useConversations;
            refresh(false);
        }

        /// <summary>The attachments selected in the page changed (args: their ids joined with ';').</summary>
        private void OnSelectedAttachmentsChanged(CefProcessMessage message, CefListValue messageArguments)
        {
            selectedAttachmentIDs = (messageArguments.GetString(1) ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void OnImageResized(CefProcessMessage message, CefListValue messageArguments)
        {
            ExecuteJavaScriptWithTest("resize(true);");
        }

        private void OnInsertedImageLoaded(CefProcessMessage message, CefListValue messageArguments)
        {
            ExecuteJavaScriptWithTest("resize(true);");
        }

        /// <summary>A picture of a message's body is dragged (args: its source, cid:...): its attachment is dragged.</summary>
        private void OnAttachmentImageDragStart(CefProcessMessage message, CefListValue messageArguments, string messageId)
        {
            var attachment = FindAttachmentBySource(messageId, messageArguments.GetString(1));
            if (attachment != null)
                DoDragDrop(MailAttachmentDataObject.Create(new List<Attachment> { attachment }), DragDropEffects.Copy);
        }

        /// <summary>A picture of a message's body was double-clicked (args: frame, source): its attachment opens.</summary>
        private void OnImageDoubleClick(CefProcessMessage message, CefListValue messageArguments)
        {
            string messageId = getMessageIdFromUrl(messageArguments.GetString(1));
            var attachment = FindAttachmentBySource(messageId, messageArguments.GetString(2));
            if (attachment != null && tryGetMail(messageId, out var info))
                Marshalling.SafeBeginInvoke(this, () => CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), attachment, info.MailEnvelope.From.Address));
        }

        /// <summary>The styles of a message frame are applied (args: frame address): the message is shown at full opacity.</summary>
        private void OnFrameStylesApplied(CefProcessMessage message, CefListValue messageArguments)
        {
            string messageId = getMessageIdFromUrl(messageArguments.GetString(1));
            loadingMessages.RemoveWhere(url => getMessageIdFromUrl(url) == messageId);
            ExecuteJavaScriptWithTest("restoreOpacity('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId) + "');");
        }

        private Attachment FindAttachmentBySource(string messageId, string source)
        {
            if (string.IsNullOrEmpty(source) || !messageAttachments.TryGetValue(messageId ?? string.Empty, out var attachments))
                return null;
            string contentId = source.StartsWith("cid:", StringComparison.OrdinalIgnoreCase) ? source.Substring(4) : source;
            return attachments.FirstOrDefault(a => string.Equals(a.ContentId?.Trim('<', '>'), contentId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The link's address from the page (slot index), as the page gave it.</summary>
        private static string ExtractLinkUrl(CefListValue messageArguments, int index)
        {
            string url = messageArguments.GetString(index);
            if (string.IsNullOrEmpty(url))
                return url;
            try
            {
                return Uri.UnescapeDataString(url);
            }
            catch (UriFormatException)
            {
                return url;
            }
        }

        /// <summary>The link's rectangle in the browser: a JS rectangle (slot rectIndex) offset by its frame's position (slot offsetIndex).</summary>
        private Rectangle ExtractLinkRect(CefListValue messageArguments, int rectIndex, int offsetIndex)
        {
            Rectangle rect;
            using (var rectDictValue = messageArguments.GetDictionary(rectIndex))
                rect = getRectFromJSRect(rectDictValue);
            if (messageArguments.Count > offsetIndex)
            {
                using (var offset = messageArguments.GetDictionary(offsetIndex))
                {
                    if (offset != null)
                        rect.Offset(getRectFromJSRect(offset).Location);
                }
            }
            return rect;
        }

        /// <summary>A JS rectangle (left, top, width, height in page pixels) in the control's pixels.</summary>
        private Rectangle getRectFromJSRect(CefDictionaryValue rect)
        {
            if (rect == null)
                return Rectangle.Empty;
            double zoomFactor = zoom;
            return new Rectangle(
                ScaleUtils.Scale(this, (int)(rect.GetDouble("left") * zoomFactor)),
                ScaleUtils.Scale(this, (int)(rect.GetDouble("top") * zoomFactor)),
                ScaleUtils.Scale(this, (int)(rect.GetDouble("width") * zoomFactor)),
                ScaleUtils.Scale(this, (int)(rect.GetDouble("height") * zoomFactor)));
        }

        /// <summary>
        /// The browser's navigation after a click on a link (OnLinkClick came first): the page stays.
        /// A mailto whose composer the click opened goes no further, a link it flagged is opened only
        /// once the user agrees, and another opens as the editor's links do (a web link in the
        /// system browser).
        /// </summary>
        private void webBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
        {
            e.Cancel = true;
            bool composed = cancelMailtoNavigation, warn = antiphishingShowWarning;
            cancelMailtoNavigation = antiphishingShowWarning = false;
            if (composed)
                return;
            if (!warn)
            {
                CommonOperations.HandleBrowseAction(webBrowser, e);
                return;
            }
            string url = antiphishingShowWarningUrl;
            Marshalling.SafeBeginInvoke(this, () =>
            {
                if (MailClient.Common.UI.MessageBox.Show(GetDialogOwner(), string.Format(Resources.UI.Controls_base.YouAreTryingToOpenUnknownUrl, url), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    UIUtils.OpenFileInDefaultApp(url);
            });
        }

        /// <summary>Shows where a link really goes, under it.</summary>
        private void ShowAntiphishingView(string linkUrl, Rectangle linkRect)
        {
            if (string.IsNullOrEmpty(linkUrl))
            {
                antiphishingLinkView.Hide();
                return;
            }
            antiphishingLinkView.Show(webBrowser, linkUrl, linkRect);
        }

        #endregion

        #region Contacts

        /// <summary>The contact of the address (one with a caption first); null when none.</summary>
        private ContactItem findContact(MailAddress email)
        {
            if (email == null)
                return null;
            return Program.AccountManager.FindContactByEmailAndDisplayName(email.Address, email.Name, true)
                .OrderBy(c => c.BaseCaption == null ? 1 : 0)
                .FirstOrDefault();
        }

        /// <summary>The name an address's link shows, as the name of the address (empty when the text is the address itself).</summary>
        private static string getDisplayNameForContact(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            text = text.Trim();
            return MailAddress.TryCreate(text, out var address) && address.Address != MailAddress.Invalid.Address && string.Equals(address.Address, text, StringComparison.OrdinalIgnoreCase)
                ? string.Empty
                : text;
        }

        /// <summary>The account replies and new mails from the pane are sent from: the shown mail's, else the default one.</summary>
        private MailAccount getAccount()
        {
            var item = (currentMessageInfo as MailDisplayInfo)?.MailItem;
            return (item != null ? AccountUtils.GetMailAccount(item) : null) ?? Program.AccountManager.DefaultLocalAccount;
        }

        /// <summary>Fills the address menu for the address right-clicked: write to it, copy it, add it to the contacts.</summary>
        private void prepareHeaderContextMenu(string text, string link, string messageId, string whereAppeared, string appendingInfo)
        {
            if (!string.IsNullOrEmpty(link) && link.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                link = link.Substring(7);
            var email = MailAddress.Create(getDisplayNameForContact(text), link ?? string.Empty);
            menuAddress.Items.Clear();
            menuAddress.Items.Add(Resources.UI.Controls_base.NewMessage, null, (s, e) => formSendMail.CreateNew(email.ToString(), getAccount()).Show());
            menuAddress.Items.Add(Resources.UI.Controls_base.CopyAddress, null, (s, e) => Clipboard.SetText(email.ToString()));
            if (findContact(email) == null)
            {
                menuAddress.Items.Add(Resources.UI.Controls_base.AddToContacts, null, (s, e) =>
                {
                    var composer = new MailClient.Contact.ContactComposer(MailClient.Contact.ContactType.Contact);
                    composer.Emails.Add(new MailClient.Contact.ContactEmail(email, string.Empty, string.Empty, MailClient.Contact.ContactEmailType.Work));
                    Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.Contacts, true).ContactItems.Add(new ContactItem(composer));
                });
            }
        }

        /// <summary>Whether the pointer is over the pane's window (no other window is over it).</summary>
        private bool IsThisFormUnderMousePointer()
        {
            var form = FindForm();
            return form != null && form.Visible && form.Bounds.Contains(MousePosition);
        }

        #endregion

        #region Marking read

        /// <summary>Marks read the shown mails whose time (MarkInterval) has come.</summary>
        private void proceedMarkAsRead()
        {
            var now = DateTime.Now;
            foreach (var pair in mailsToMarkAsRead.ToList())
            {
                if (markAsReadInterval <= 0 || (now - pair.Value).TotalMilliseconds >= markAsReadInterval)
                {
                    mailsToMarkAsRead.Remove(pair.Key);
                    if (displayedMessages.ContainsValue(pair.Key))
                        pair.Key.MarkAsRead();
                }
            }
            if (mailsToMarkAsRead.Count > 0 && markAsReadInterval > 0)
                startMarkTimer();
        }

        private void timerMarkRead_Tick(object sender, EventArgs e)
        {
            timerMarkRead.Stop();
            proceedMarkAsRead();
        }

        private void loadingTimer_Tick(object sender, EventArgs e)
        {
            if (loadingMessages.Count == 0)
                loadingTimer.Enabled = false;
        }

        #endregion

        #region Security and translation

        /// <summary>Shows the banner offering to import the public keys a signed mail carries.</summary>
        private void ShowPublicKeyImportHint(MailDisplayInfo info, string messageId)
        {
            if (info.Decoder?.Info.Signature != null)
                ExecuteJavaScriptWithTest("showAdditionalInfo('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId) + "', 'info_publickeyimport');");
        }

        /// <summary>
        /// Translates a message's frame: false, as the program has no translation service (the
        /// banner offering it stays).
        /// </summary>
        internal bool translateFrameContent(CefFrame frame, string fromLanguage, string toLanguage, string messageId)
        {
            return false;
        }

        /// <summary>The original of a mail translated in memory is shown from now on.</summary>
        internal void TryToMarkInMemoryTranslationAsShowOriginal(MailDisplayInfo info)
        {
            Program.InMemoryTranslationCache.SetShowOriginal(GetMailId(info.Mail));
        }

        #endregion

        #region Mail kinds

        /// <summary>Whether the mail is a calendar invitation or reply (iMIP: a text/calendar part with a method).</summary>
        private static bool IsImip(IMail mail)
        {
            var message = mail?.MimeMessage;
            return message != null && message.BodyParts.OfType<MimeKit.MimePart>().Any(p => p.ContentType.IsMimeType("text", "calendar") && p.ContentType.Parameters.Contains("method"));
        }

        /// <summary>The certificate store verification a mail asks for (its header); null for other mails.</summary>
        private static string IsCertificateStoreVerification(MailItem mail)
        {
            return mail.Headers.TryGetValue("X-Certificate-Store-Verification", out var value) ? value : null;
        }

        /// <summary>The certificate store deletion a mail asks to confirm (its header); null for other mails.</summary>
        private static string IsCertificateStoreDeleteVerification(MailItem mail)
        {
            return mail.Headers.TryGetValue("X-Certificate-Store-Delete-Verification", out var value) ? value : null;
        }

        #endregion

        /// <summary>The browser has its window (its first blank page is loaded): the page made before is shown.</summary>
        private void webBrowser_LoadEnd(object sender, EventArgs e)
        {
            if (DocumentHtml.Length > 0 && !htmlLoaded)
                ShowDocument();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var cancellation in messageCancellations.Values)
                    cancellation.Cancel();
                balloonManager.Dispose();
                antiphishingLinkView.Dispose();
                menuMessage.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
