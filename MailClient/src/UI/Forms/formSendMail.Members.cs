using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Dictionaries;
using MailClient.Mail;
using MailClient.Protocols.AI;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;
using MailClient.UI.Controls;
using MailClient.UI.Controls.Compose;
using MailClient.UI.Mail;
using MailClient.UI.Mail.Composing;
using MailClient.Accounts.Mail;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The composer's state and the members its creators call: the original it answers, the
    /// recipients, the attachments, the signature in the document.
    /// </summary>
    public partial class formSendMail
    {
        #region Fields

        /// <summary>The drafts open in a composer, so a draft opened again brings its window forward.</summary>
        private static readonly List<KeyValuePair<IMail, formSendMail>> openedMailForms = new List<KeyValuePair<IMail, formSendMail>>();

        /// <summary>Whether the document gets the program's own line under the signature.</summary>
        private static readonly bool AppendEmSignature = false;

        private readonly IMail originalMail;
        private readonly IMail decodedMail;
        private readonly SendResponseType sendResponseType;
        private readonly List<MailClient.Mail.Attachment> attachments = new List<MailClient.Mail.Attachment>();
        private readonly List<string> temporaryFiles = new List<string>();
        private List<Stream> temporaryStreamsExternal;

        private bool initializing;

        /// <summary>Loads the document again once the original's blocked content is shown; null when nothing is blocked.</summary>
        private Action unsafeContentReload;
        private MessageFormatType messageFormat = MessageFormatType.Html;
        private bool isReopenedDraft;
        private MessageIdCollection replyReferences;
        private MessageId forwardReference;
        private string forwardedEventUniqueId;
        private string forwardedEventRecurrenceId;

        #endregion

        #region Constructor

        /// <summary>
        /// A composer for sendResponseType answering mail (its decoded copy decodedMail), sent
        /// from mailAccount, else from the original's account, else from the account the user
        /// composes with.
        /// </summary>
        private formSendMail(IMail mail, SendResponseType sendResponseType, MailAccount mailAccount, IMail decodedMail)
        {
            initializing = true;
            InitializeComponent();

            originalMail = mail;
            this.decodedMail = decodedMail ?? mail;
            this.sendResponseType = sendResponseType;

            mailAccount ??= (mail as MailItem)?.GetMailAccount() ?? UIUtils.PickMailComposeAccount(null);
            stripButton_Accounts.LoadAccounts(mailAccount);

            reloadDropDownButtonSignature();
            reloadDropDownButtonQuickText();
            var spellChecker = new SpellCheckerHandler(SpellCheckerSettings.EmailSettings, this);
            controlMessageEditor.SpellCheckerHandler = spellChecker;
            controlMessageEditor.SpellCheckerActive = spellChecker.SpellCheckerSettings.UseSpellChecker;
            controlMessageEditor.WebBrowser.LoadEnd += (s, e) => BrowserLoadEnd?.Invoke(this, EventArgs.Empty);
            FormClosed += formSendMail_FormClosed;
            initializing = false;
        }

        #endregion

        #region Properties and events

        /// <summary>Raised each time the editor has loaded its document.</summary>
        public event EventHandler BrowserLoadEnd;

        public MailAccount SelectedAccount => stripButton_Accounts.SelectedAccount;

        public MailAddress SelectedAddress => stripButton_Accounts.SelectedMailAddress?.Sender;

        public MessageFormatType MessageFormat => messageFormat;

        #endregion

        #region Methods

        public void SetMessageFormat(MessageFormatType format)
        {
            messageFormat = format;
        }

        /// <summary>Shows the window, brought to the front.</summary>
        public void Restore()
        {
            CommonUIUtils.Restore(this);
        }

        public void AddAttachment(MailClient.Mail.Attachment attachment)
        {
            attachments.Add(attachment);
            listAttachments.Items.Add(attachment.DisplayName ?? attachment.FileName);
            listAttachments.Visible = label_Attachments.Visible = true;
        }

        public void AddAttachments(IEnumerable<MailClient.Mail.Attachment> newAttachments)
        {
            foreach (MailClient.Mail.Attachment attachment in newAttachments)
                AddAttachment(attachment);
        }

        /// <summary>Attaches the files at paths.</summary>
        public void AddAttachments(IReadOnlyList<string> files)
        {
            foreach (string file in files)
                AddAttachment(new MailClient.Mail.Attachment(Path.GetFileName(file), File.ReadAllBytes(file)));
        }

        /// <summary>Attaches the attachments of mail (a forward carries the original's files).</summary>
        public Task AddAttachmentsAsync(IMail mail)
        {
            AddAttachments(new MailView(mail).Attachments.ToList());
            return Task.CompletedTask;
        }

        private void AddAttachmentsFromTemplate(Template template)
        {
            foreach (var attachment in template.Attachments)
                AddAttachment(new MailClient.Mail.Attachment(attachment.FileName, attachment.Content));
        }

        /// <summary>
        /// Keeps the loader of the document made from an original whose external content is
        /// blocked (its sender not trusted), so that showing the content loads it again.
        /// </summary>
        private void AddUnsafeContentCheck(IMail mail, Action loadDocument)
        {
            var (hideExternalImages, _) = CommonOperations.ComposeShowUnsafeContent(mail);
            unsafeContentReload = hideExternalImages ? loadDocument : null;
        }

        /// <summary>Puts signature in place of the document's signature (none removes it).</summary>
        public void ReplaceSignature(Snippet signature)
        {
            string html = signature == null ? string.Empty : getConvertedSnippetHtml(signature.Body);
            controlMessageEditor.WebBrowser.ExecuteJavaScript("setElementHtml('" + MailClient.UI.Mail.Composing.Utils.SignatureElementId + "', " +
                System.Web.HttpUtility.JavaScriptStringEncode(html, true) + ");");
        }

        private void signatureMenuItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem item)
                selectSignatureItem(item);
        }

        /// <summary>Inserts the chosen signature where the caret is, keeping the document's own.</summary>
        private void insertOnCaretMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag is Snippet signature)
                controlMessageEditor.WebBrowser.SetSelectedHtml(getConvertedSnippetHtml(signature.Body));
        }

        /// <summary>The editor's context menu has no signature entry.</summary>
        private ToolStripMenuItem getEditorSignatureMenuItem() => null;

        /// <summary>The editor's context menu has no quick text entry.</summary>
        private ToolStripMenuItem getEditorQuickTextMenuItem() => null;

        /// <summary>The window is titled with the subject ("New message" without one).</summary>
        private void textSubject_TextChanged(object sender, EventArgs e)
        {
            Text = string.IsNullOrWhiteSpace(textSubject.Text) ? Resources.UI.Mail.NewMessage : textSubject.Text;
        }

        private void textTo_ContainedControl_Click(object sender, EventArgs e)
        {
            ShowCcBcc();
        }

        private void formSendMail_FormClosed(object sender, FormClosedEventArgs e)
        {
            openedMailForms.RemoveAll(p => p.Value == this);
            foreach (string file in temporaryFiles)
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            temporaryStreamsExternal?.ForEach(s => s.Dispose());
        }

        #endregion

        #region Creation helpers

        private static void appendRecipient(ControlRecipientsTextBox textBox, string recipient)
        {
            if (MailAddress.TryCreate(recipient, out MailAddress address))
                textBox.AddMailAddress(address);
        }

        private static void markOriginalAsRead(IMail mail)
        {
            if (mail is MailItem item && item.IsUnread)
                item.Flags |= Storage.Mail.MailFlags.Read;
        }

        /// <summary>Adds the template's recipients to the new message's fields.</summary>
        private static void InsertTemplateRecipients(Template template, formSendMail form, SendResponseType sendResponseType)
        {
            if (template == null)
                return;

            foreach (string to in (template.To ?? string.Empty).Split(','))
                appendRecipient(form.textTo, to.Trim());
            if (!string.IsNullOrWhiteSpace(template.Cc) || !string.IsNullOrWhiteSpace(template.Bcc))
            {
                foreach (string cc in (template.Cc ?? string.Empty).Split(','))
                    appendRecipient(form.textCC, cc.Trim());
                foreach (string bcc in (template.Bcc ?? string.Empty).Split(','))
                    appendRecipient(form.textBCC, bcc.Trim());
                form.ShowCcBcc();
            }
        }

        /// <summary>How a reply or forward quotes the original: forwards the setting's way, replies inline.</summary>
        private static MailClient.UI.Mail.ReplyForwardStyle getReplyOrForwardStyle(SendResponseType sendResponseType)
        {
            return sendResponseType == SendResponseType.Forward ? Program.Settings.ForwardStyle : MailClient.UI.Mail.ReplyForwardStyle.Inline;
        }

        private static MessageFormatType getMessageFormatFromMail(MailView mailView)
        {
            return mailView.Mail.MimeMessage.HtmlBody != null ? MessageFormatType.Html : MessageFormatType.Plain;
        }

        /// <summary>A dark editor background gets light text; the editor follows the window's theme itself.</summary>
        private static void checkDarkBackground(formSendMail form)
        {
            form.controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(checkDarkBackground) !== 'undefined') checkDarkBackground();");
        }

        /// <summary>
        /// Writes the document of a reply or forward: the template and signature, then the
        /// original quoted under a line that says who wrote it and when (a forward with its
        /// header fields).
        /// </summary>
        private static Task createReplyForwardOrMapi(SendResponseType sendResponseType, formSendMail form, IMail decodedMail, Template template, Snippet signature, IWin32Window parentWindow, ReplyWithAI? replyWithAI = null, string replyWithAIAdditionalData = null)
        {
            MailAccount account = form.SelectedAccount;
            if (account != null)
            {
                string sender = form.SelectedAddress?.Address;
                if (signature == null)
                {
                    var preset = account.MailConfiguration.GetSignaturePresetForEmailAddress(sender);
                    signature = Program.Snippets.GetByUniqueId(sendResponseType == SendResponseType.Reply ? preset.Reply : preset.Forward);
                }
                if (template == null && sendResponseType == SendResponseType.Forward)
                    template = Program.Templates.GetByUniqueId(account.MailConfiguration.GetTemplatePresetForEmailAddress(sender).Forward);
            }

            var mailView = new MailView(decodedMail);
            IDisplayInformation display = mailView.GetBestDisplayInformation(true);
            string body;
            using (var reader = new StreamReader(display.ContentStream))
                body = reader.ReadToEnd();
            if (!display.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase))
                body = "<pre>" + WebUtility.HtmlEncode(body) + "</pre>";

            IMailEnvelope envelope = decodedMail.Envelope;
            string quoted;
            if (sendResponseType == SendResponseType.Forward)
            {
                quoted = "<br><div class=\"forwarded\">-------- Original message --------<br>" +
                    "From: " + WebUtility.HtmlEncode(envelope.From?.ToString() ?? string.Empty) + "<br>" +
                    "Date: " + WebUtility.HtmlEncode(envelope.OriginationDate.ToString("f")) + "<br>" +
                    "To: " + WebUtility.HtmlEncode(string.Join(", ", envelope.To.Select(a => a.ToString()))) + "<br>" +
                    "Subject: " + WebUtility.HtmlEncode(envelope.Subject ?? string.Empty) + "<br><br>" +
                    body + "</div>";
            }
            else
            {
                quoted = "<br><div class=\"quote-header\">" + WebUtility.HtmlEncode(string.Format("On {0}, {1} wrote:", envelope.OriginationDate.ToString("f"), envelope.From?.ToString() ?? string.Empty)) + "</div>" +
                    "<blockquote type=\"cite\">" + body + "</blockquote>";
            }

            if (template != null && sendResponseType == SendResponseType.Forward && !string.IsNullOrEmpty(template.Subject))
                form.textSubject.Text = template.Subject;

            Stream document = MailClient.UI.Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, signature, string.Empty, MailCss.Provider, AppendEmSignature);
            document.Seek(0, SeekOrigin.Begin);
            string documentContents;
            using (var reader = new StreamReader(document))
                documentContents = reader.ReadToEnd();
            // The original goes under the signature.
            int end = documentContents.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            documentContents = documentContents.Substring(0, end) + quoted + documentContents.Substring(end);
            if (form.MessageFormat == MessageFormatType.Plain)
                documentContents = HtmlConversion.HtmlConversion.MakePlainHtml(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(documentContents)), MailCss.GetCssAsArray(MailCssType.Composer));

            Action load = () => form.controlMessageEditor.LoadDocument(documentContents, true);
            form.AddUnsafeContentCheck(decodedMail, load);
            load();
            checkDarkBackground(form);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A composer holding a stored message as it is (a draft, a resend, a message handed over
        /// from another program): its recipients, subject, body and attachments.
        /// </summary>
        private static async Task<formSendMail> createFromMailAsync(MailItem mail, SendResponseType sendResponseType, IWin32Window parentWindow)
        {
            var form = new formSendMail(mail, sendResponseType, mail.GetMailAccount(), null);
            IMailEnvelope envelope = mail.Envelope;
            form.textTo.AddMailAddresses(envelope.To);
            if (envelope.CC.Count > 0 || envelope.Bcc.Count > 0)
            {
                form.textCC.AddMailAddresses(envelope.CC);
                form.textBCC.AddMailAddresses(envelope.Bcc);
                form.ShowCcBcc();
            }
            form.textSubject.Text = envelope.Subject ?? string.Empty;
            form.SetMessageFormat(getMessageFormatFromMail(new MailView(mail)));
            await form.AddAttachmentsAsync(mail);
            Action load = () => form.controlMessageEditor.LoadDocument(mail, controlMessageEditor.CssAppendType.AllWithColor);
            form.AddUnsafeContentCheck(mail, load);
            load();
            checkDarkBackground(form);
            return form;
        }

        #endregion
    }
}
