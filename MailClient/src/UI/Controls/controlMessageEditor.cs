using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Web;
using MailClient.Mail;
using MailClient.UI.Mail.Composing;

namespace MailClient.UI.Controls
{
    /// <summary>The editor a message is written in (the composer's, the chat's, an event's description): the HTML editor with the documents it loads.</summary>
    public class controlMessageEditor : ControlHtmlEditor
    {
        /// <summary>The style sheets a loaded document gets besides its own.</summary>
        public enum CssAppendType
        {
            /// <summary>Only the document's own.</summary>
            Overwrite,
            /// <summary>The composer's and the editor's.</summary>
            AppendAll,
            /// <summary>The composer's and the editor's, and the page's colours.</summary>
            AllWithColor,
            /// <summary>The composer's and the editor's, for a short message (chat).</summary>
            Composer
        }

        private const string ColorCss = "body { color: #000000; background-color: #ffffff; }";

        /// <summary>The page of an editor in text box mode: no margins round the text, and no room kept below it.</summary>
        private const string TextBoxCss = "html, body { margin: 0; padding: 2px 4px; overflow-y: auto; }";

        /// <summary>
        /// An emoticon picked goes in as the text that writes it (":-)"), shown as its picture where the
        /// message is read; off, as the emoji character itself.
        /// </summary>
        [DefaultValue(true)]
        public bool UseImageEmoticons { get; set; } = true;

        /// <summary>The editor is a text box of a few lines (the chat's): its documents get no page margins.</summary>
        [DefaultValue(false)]
        public bool TextBoxMode { get; set; }

        /// <summary>Loads the document with the composer's and the editor's style sheets.</summary>
        public void LoadDocument(string html, bool caretAtStart)
        {
            LoadDocument(html, CssAppendType.AppendAll, caretAtStart);
        }

        /// <summary>Loads the mail's HTML body (its text body as HTML when it has none), the caret at its end.</summary>
        public void LoadDocument(IMail mail, CssAppendType cssAppendType)
        {
            string html = mail?.MimeMessage?.HtmlBody ?? HtmlEditorControl.HtmlEditorBrowser.HtmlEscapePlain(mail?.MimeMessage?.TextBody ?? string.Empty);
            LoadDocument(html, cssAppendType, false);
        }

        /// <summary>Makes the HTML (a whole document or a body's content) the edited document, with the style sheets the type says; the caret at its start or its end.</summary>
        public void LoadDocument(string html, CssAppendType cssAppendType, bool caretAtStart)
        {
            WebBrowser.LoadDocumentHtml(html ?? string.Empty);
            if (cssAppendType != CssAppendType.Overwrite)
            {
                WebBrowser.InsertStyle(MailCss.GetCssText(MailCssType.Composer));
                WebBrowser.InsertStyle(EditorCss);
            }
            if (cssAppendType == CssAppendType.AllWithColor)
                WebBrowser.InsertStyle(ColorCss);
            if (TextBoxMode)
                WebBrowser.InsertStyle(TextBoxCss);
            if (caretAtStart)
                WebBrowser.Select(0, 0);
            else
                WebBrowser.SetCaretOnEnd();
        }

        protected override void OnEmoticonInsert(object sender, EmoticonInsertEventArgs e)
        {
            if (!UseImageEmoticons)
                e.InsertText = e.Emoticon.Emoji;
            base.OnEmoticonInsert(sender, e);
        }

        /// <summary>The editor's own style sheet (quotes, placeholders, the empty editor's placeholder text).</summary>
        public static string EditorCss
        {
            get
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MailClient.UI.Controls.ControlHtmlEditor.css"))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
