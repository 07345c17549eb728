// Stands in for the HTML editor library's browser control: its editing commands (see HtmlEditorBrowser.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.UI.DataObjects;
using MailClient.UI.Forms;
using MailClient.UI.Forms.HtmlEditing;
using HtmlEditingResources = MailClient.Resources.UI.HtmlEditorDialogs;

namespace HtmlEditorControl
{
    public partial class HtmlEditorBrowser
    {
        private readonly List<string> styles = new List<string>();
        private HtmlFontProperty font = new HtmlFontProperty();
        private Color textColor = Color.Empty;
        private Color backColor = Color.Empty;
        private string listType;
        private int indent;
        private HtmlFontProperty paintedFormat;
        private bool loading;
        private bool imageSelected;

        public HtmlEditorBrowser()
        {
            Document.Changed += Document_Changed;
        }

        /// <summary>The edited document (its body as HTML text, the selection, undo steps).</summary>
        public HtmlDocumentEditor Document { get; } = new HtmlDocumentEditor();

        /// <summary>The body's attributes (the placeholder text the page sets, ...).</summary>
        public Dictionary<string, string> BodyAttributes { get; } = new Dictionary<string, string>();

        /// <summary>How many levels the selection's paragraph is indented.</summary>
        public int IndentLevel => indent;

        public ImageSize DefaultImageInsertSize { get; set; }

        /// <summary>Pasted URLs become links.</summary>
        public bool AutoDetectURL { get; set; } = true;

        /// <summary>Images go in the document as data: URIs instead of file links.</summary>
        public bool InsertImagesAsBase64Encoded { get; set; }

        /// <summary>Stickers are put in as text links, not images.</summary>
        public bool DisableEmbedStickers { get; set; }

        public bool AtMentionsEnabled { get; set; }

        public bool ColonEmojisEnabled { get; set; }

        /// <summary>The language (two letters) the page's own spelling check uses.</summary>
        public string SpellCheckLanguage { get; set; }

        /// <summary>The page's colours follow a dark theme.</summary>
        public bool ChangeColorsWhenDark { get; set; }

        /// <summary>Raised when the document changes by an edit.</summary>
        public event EventHandler Modified;

        /// <summary>Raised when the selection changes.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised when a format command changed the format at the selection.</summary>
        public event EventHandler TextFormatChanged;

        /// <summary>Raised before a paste, to let the handlers make it or change how it is made.</summary>
        public event EventHandler<PasteNeededEventArgs> PasteNeeded;

        /// <summary>Raised with the HTML the browser is about to paste itself.</summary>
        public event EventHandler<PasteEventArgs> BeforePaste;

        /// <summary>Raised with a link's URL before it is put in.</summary>
        public event EventHandler<LinkUrlNeededEventArgs> LinkUrlNeeded;

        /// <summary>Raised when copying the format (PaintFormat) ends.</summary>
        public event EventHandler PaintFormatCancelled;

        /// <summary>The HTML as text: characters escaped, line ends as breaks.</summary>
        public static string HtmlEscapePlain(string text)
        {
            string escaped = HttpUtility.HtmlEncode(text ?? string.Empty);
            return escaped.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "<br>");
        }

        public static bool IsSvgImage(string src)
        {
            if (string.IsNullOrEmpty(src))
                return false;
            return src.StartsWith("data:image/svg", StringComparison.OrdinalIgnoreCase) ||
                src.Split('?', '#')[0].EndsWith(".svg", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The whole document: the styles put in and the body.</summary>
        public string DocumentHtml
        {
            get
            {
                var sb = new StringBuilder("<html><head>");
                foreach (string style in styles)
                    sb.Append("<style>").Append(style).Append("</style>");
                sb.Append("</head><body");
                foreach (var attribute in BodyAttributes)
                    sb.Append(' ').Append(attribute.Key).Append("=\"").Append(HttpUtility.HtmlAttributeEncode(attribute.Value)).Append('"');
                sb.Append('>').Append(Document.Html).Append("</body></html>");
                return sb.ToString();
            }
        }

        /// <summary>Makes the HTML (a whole document or a body's content) the edited document.</summary>
        public void LoadDocumentHtml(string html)
        {
            html = html ?? string.Empty;
            styles.Clear();
            foreach (Match m in Regex.Matches(html, @"<style[^>]*>(.*?)</style>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                styles.Add(m.Groups[1].Value);
            var body = Regex.Match(html, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string content = body.Success ? body.Groups[1].Value : Regex.Replace(html, @"<style[^>]*>.*?</style>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            loading = true;
            try
            {
                Document.Html = content;
            }
            finally
            {
                loading = false;
            }
            SetDocumentHtml(DocumentHtml);
        }

        public void SetInnerHtml(string html)
        {
            Document.Html = html ?? string.Empty;
        }

        public void InsertStyle(string css)
        {
            styles.Add(css ?? string.Empty);
        }

        public void GetStyles(Action<string> callback) => callback(string.Join(Environment.NewLine, styles));

        /// <summary>The document's HTML without what only the editor puts in (its placeholder).</summary>
        public void GetCleanedDocumentHtml(Action<string> callback) => callback(GetCleanedDocumentHtml());

        /// <summary>The document's HTML without what only the editor puts in (its placeholder), as the message's body.</summary>
        public string GetCleanedDocumentHtml()
        {
            var sb = new StringBuilder("<html><head>");
            foreach (string style in styles)
                sb.Append("<style>").Append(style).Append("</style>");
            sb.Append("</head><body>").Append(Document.Html).Append("</body></html>");
            return sb.ToString();
        }

        public void GetSelectedText(Action<string> callback) => callback(Document.SelectedText);

        /// <summary>What a paste goes into: the name of the element holding the selection ("" in the body).</summary>
        public void GetPasteContext(Action<string> callback)
        {
            foreach (string tag in new[] { "td", "li", "blockquote", "div", "p" })
            {
                if (Document.FindEnclosingElement(tag, out _, out _))
                {
                    callback(tag);
                    return;
                }
            }
            callback(string.Empty);
        }

        /// <summary>Puts the HTML in place of the selection.</summary>
        public void SetSelectedHtml(string html)
        {
            Document.ReplaceSelection(html);
        }

        /// <summary>Puts the text (escaped, line ends as breaks) in place of the selection.</summary>
        public void SetSelectedText(string text)
        {
            Document.ReplaceSelection(HtmlEscapePlain(text));
        }

        /// <summary>Selects the range of the document's HTML.</summary>
        public void Select(int start, int length)
        {
            Document.Select(start, length);
            OnSelectionChanged();
        }

        public void SelectAll()
        {
            Document.SelectAll();
            OnSelectionChanged();
        }

        public void SetCaretOnEnd()
        {
            Document.Select(Document.Html.Length, 0);
            OnSelectionChanged();
        }

        public void Undo() => Document.Undo();

        public void Redo() => Document.Redo();

        /// <summary>Drops the empty inline elements an undone paste leaves.</summary>
        public void Cleanup()
        {
            string cleaned = Regex.Replace(Document.Html, @"<(span|font|b|i|u|a)(\s[^>]*)?>\s*</\1>", string.Empty, RegexOptions.IgnoreCase);
            if (cleaned != Document.Html)
                Document.ReplaceRange(0, Document.Html.Length, cleaned);
        }

        public void Copy()
        {
            if (Document.SelectionLength == 0)
                return;
            ClipboardHelper.CopyToClipboard(Document.SelectedHtml, Document.SelectedText);
        }

        public void Cut()
        {
            if (Document.SelectionLength == 0)
                return;
            Copy();
            Document.ReplaceSelection(string.Empty);
        }

        /// <summary>
        /// Asks the handlers to paste; when none made the paste, the clipboard's text is put in.
        /// Without EnablePaste it is a plain paste.
        /// </summary>
        public void Paste()
        {
            if (!EnablePaste)
            {
                PastePlain();
                return;
            }
            askToPaste(PasteMode.Paste);
        }

        /// <summary>Asks the handlers, then puts the clipboard's text in, without formatting.</summary>
        public void PastePlain()
        {
            askToPaste(PasteMode.PastePlain);
        }

        /// <summary>
        /// Asks the handlers (PasteNeeded) to paste, then puts the clipboard's text in when they left
        /// the mode as it was. A paste a handler asks for while it is being asked goes in at once.
        /// </summary>
        private void askToPaste(PasteMode mode)
        {
            if (askingPaste)
            {
                pasteClipboardText();
                return;
            }
            var e = new PasteNeededEventArgs(mode);
            askingPaste = true;
            try
            {
                PasteNeeded?.Invoke(this, e);
            }
            finally
            {
                askingPaste = false;
            }
            if (e.Mode == mode)
                pasteClipboardText();
        }

        private void pasteClipboardText()
        {
            if (!Clipboard.ContainsText())
                return;
            var e = new PasteEventArgs(HtmlEscapePlain(Clipboard.GetText()));
            BeforePaste?.Invoke(this, e);
            Document.ReplaceSelection(e.PasteHtml);
        }

        #region Keyboard (what the page does with the keys typed in it)

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>A character typed is the editor's, not one of the window's mnemonics.</summary>
        protected override bool IsInputChar(char charCode) => !char.IsControl(charCode) || base.IsInputChar(charCode);

        /// <summary>A character typed goes in at the caret, in place of the selection.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar))
                return;
            SetSelectedText(e.KeyChar.ToString());
            e.Handled = true;
            tellSuggestion();
        }

        /// <summary>Line breaks, deleting, moving the caret and the editing shortcuts.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            handleKeyDown(e);
            if (e.Handled && !e.Control)
                tellSuggestion();
        }

        private void handleKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            int caret = Document.SelectionStart;
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.V: Paste(); return;
                    case Keys.C: Copy(); return;
                    case Keys.X: Cut(); return;
                    case Keys.A: SelectAll(); return;
                    case Keys.Z: Undo(); return;
                    case Keys.Y: Redo(); return;
                    case Keys.B: if (ShortcutsFormattingEnabled) FormatBold(); return;
                    case Keys.I: if (ShortcutsFormattingEnabled) FormatItalic(); return;
                    case Keys.U: if (ShortcutsFormattingEnabled) FormatUnderline(); return;
                }
            }
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    Document.ReplaceSelection("<br>");
                    return;
                case Keys.Back:
                case Keys.Delete:
                    if (Document.SelectionLength == 0)
                    {
                        // Only the character itself goes, not the tags between it and the caret.
                        int start, end;
                        if (e.KeyCode == Keys.Delete)
                        {
                            start = Document.SkipTags(caret, true);
                            if (start >= Document.Html.Length)
                                return;
                            end = Document.StepOffset(start, true);
                        }
                        else
                        {
                            end = Document.SkipTags(caret, false);
                            if (end == 0)
                                return;
                            start = Document.StepOffset(end, false);
                        }
                        Document.Select(start, end - start);
                    }
                    Document.ReplaceSelection(string.Empty);
                    return;
                case Keys.Left:
                case Keys.Right:
                    Select(Document.StepOffset(caret + (e.KeyCode == Keys.Right ? Document.SelectionLength : 0), e.KeyCode == Keys.Right), 0);
                    return;
                case Keys.Home:
                    Select(0, 0);
                    return;
                case Keys.End:
                    SetCaretOnEnd();
                    return;
            }
            e.Handled = false;
        }

        #endregion

        #region Format (kept as the state the toolbar reads back)

        public void FormatBold() => changeFormat(f => f.Bold = !f.Bold);

        public void FormatItalic() => changeFormat(f => f.Italic = !f.Italic);

        public void FormatUnderline() => changeFormat(f => f.Underline = !f.Underline);

        public void FormatStrikeout() => changeFormat(f => f.Strikeout = !f.Strikeout);

        public void FormatSuperscript() => changeFormat(f => { f.Superscript = !f.Superscript; f.Subscript = false; });

        public void FormatSubscript() => changeFormat(f => { f.Subscript = !f.Subscript; f.Superscript = false; });

        public void FormatLtR() => changeFormat(f => f.Direction = HtmlTextDirection.LeftToRight);

        public void FormatRtL() => changeFormat(f => f.Direction = HtmlTextDirection.RightToLeft);

        public void JustifyLeft() => changeFormat(f => f.TextAlignment = HtmlTextAlignment.Left);

        public void JustifyCenter() => changeFormat(f => f.TextAlignment = HtmlTextAlignment.Center);

        public void JustifyRight() => changeFormat(f => f.TextAlignment = HtmlTextAlignment.Right);

        public void JustifyBoth() => changeFormat(f => f.TextAlignment = HtmlTextAlignment.Justify);

        /// <summary>Back to the document's plain format.</summary>
        public void FormatRemove()
        {
            textColor = backColor = Color.Empty;
            changeFormat(f =>
            {
                f.Bold = f.Italic = f.Underline = f.Strikeout = f.Superscript = f.Subscript = false;
            });
        }

        public void Indent() => changeFormat(f => indent++);

        public void Outdent() => changeFormat(f => indent = Math.Max(0, indent - 1));

        /// <summary>A list of the type (decimal, lower-latin...); the same type again ends the list.</summary>
        public void InsertOrderedList(string type) => changeFormat(f => listType = listType == type ? null : type);

        /// <summary>A list of the type (disc, circle, square); the same type again ends the list.</summary>
        public void InsertUnorderedList(string type) => changeFormat(f => listType = listType == type ? null : type);

        /// <summary>The font: a CSS family list.</summary>
        public void SetFont(string name) => changeFormat(f => f.Name = name ?? string.Empty);

        public void SetFontSize(float size, GraphicsUnit unit)
        {
            changeFormat(f =>
            {
                f.RealSize = size;
                f.RealSizeUnit = unit;
                f.RealSizePoint = unit == GraphicsUnit.Pixel ? size * 72f / 96f : size;
            });
        }

        /// <summary>One step (1 pt) larger or smaller; a size not set yet counts as 10 pt.</summary>
        public void ChangeFontSize(int steps)
        {
            float points = font.RealSizePoint == 0 ? 10f : font.RealSizePoint;
            SetFontSize(Math.Max(1f, points + steps), GraphicsUnit.Point);
        }

        public void SetFontColor(Color color) => changeFormat(f => textColor = color);

        public void SetHighlightColor(Color color) => changeFormat(f => backColor = color);

        public void GetFontAttributes(Action<HtmlFontProperty> callback) => callback(font.Clone());

        public void GetFontColor(Action<Color, Color> callback) => callback(textColor, backColor);

        public void GetListAttributes(Action<string> callback) => callback(listType);

        /// <summary>Copies the selection's format; it is given to the next selection made.</summary>
        public void PaintFormat()
        {
            paintedFormat = font.Clone();
        }

        public void ShowFontDialog()
        {
            using (var dialog = new FontDialog())
            {
                FontStyle style = (font.Bold ? FontStyle.Bold : 0) | (font.Italic ? FontStyle.Italic : 0) |
                    (font.Underline ? FontStyle.Underline : 0) | (font.Strikeout ? FontStyle.Strikeout : 0);
                dialog.Font = new Font(string.IsNullOrEmpty(font.Name) ? SystemFonts.DefaultFont.FontFamily.Name : font.Name.Split(',')[0].Trim(' ', '"', '\''),
                    font.RealSizePoint == 0 ? 10f : font.RealSizePoint, style);
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                changeFormat(f =>
                {
                    f.Name = dialog.Font.FontFamily.Name;
                    f.RealSize = f.RealSizePoint = dialog.Font.SizeInPoints;
                    f.RealSizeUnit = GraphicsUnit.Point;
                    f.Bold = dialog.Font.Bold;
                    f.Italic = dialog.Font.Italic;
                    f.Underline = dialog.Font.Underline;
                    f.Strikeout = dialog.Font.Strikeout;
                });
            }
        }

        private void changeFormat(Action<HtmlFontProperty> change)
        {
            change(font);
            TextFormatChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSelectionChanged()
        {
            if (paintedFormat != null)
            {
                font = paintedFormat;
                paintedFormat = null;
                PaintFormatCancelled?.Invoke(this, EventArgs.Empty);
            }
            // The page tells the editor when the selection leaves the image it was on.
            if (imageSelected && !Document.FindEnclosingElement("img", out _, out _))
            {
                imageSelected = false;
                notifyEditor("imageUnselected");
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Inserts

        public void InsertLine() => Document.ReplaceSelection("<hr>");

        public void InsertDateTime() => SetSelectedText(DateTime.Now.ToString());

        public void AddMention()
        {
            SetSelectedText("@");
            tellSuggestion();
        }

        /// <summary>Asks for a symbol and puts it in.</summary>
        public void InsertSymbol()
        {
            using (var form = new FormInsertSymbol())
            {
                if (form.ShowDialog(FindForm()) == DialogResult.OK && !string.IsNullOrEmpty(form.Symbol))
                    SetSelectedText(form.Symbol);
            }
        }

        /// <summary>Asks for a placeholder's name and puts the placeholder in.</summary>
        public void InsertPlaceholder()
        {
            using (var form = new FormInputBox(HtmlEditingResources.InsertPlaceholder, HtmlEditingResources.PlaceholderName))
            {
                if (form.ShowDialog(FindForm()) == DialogResult.OK && form.Result.Length > 0)
                    Document.ReplaceSelection("<span class=\"placeholder\">" + HttpUtility.HtmlEncode(form.Result) + "</span>");
            }
        }

        public void ShowInsertTextDialog()
        {
            string text = FormEditHtml.Edit(FindForm(), HtmlEditingResources.InsertText, string.Empty);
            if (!string.IsNullOrEmpty(text))
                SetSelectedText(text);
        }

        public void ShowInsertHtmlDialog()
        {
            string html = FormEditHtml.Edit(FindForm(), HtmlEditingResources.InsertHtml, string.Empty);
            if (!string.IsNullOrEmpty(html))
                SetSelectedHtml(html);
        }

        /// <summary>Shows the body's HTML for editing; the edited HTML becomes the body.</summary>
        public void EditHtml()
        {
            string html = FormEditHtml.Edit(FindForm(), HtmlEditingResources.EditHtml, Document.Html);
            if (html != null && html != Document.Html)
                Document.ReplaceRange(0, Document.Html.Length, html);
        }

        #endregion

        #region Links

        /// <summary>
        /// Asks for a link's URL (the link at the caret's, when there is one) and makes the selection,
        /// or the URL itself when nothing is selected, that link.
        /// </summary>
        public void InsertLink()
        {
            bool inLink = Document.FindEnclosingElement("a", out int start, out int length);
            string current = inLink ? Document.GetAttribute(start, "href") : string.Empty;
            using (var form = new FormInputBox(HtmlEditingResources.InsertLink, HtmlEditingResources.LinkUrl, current))
            {
                if (form.ShowDialog(FindForm()) != DialogResult.OK || form.Result.Length == 0)
                    return;
                var e = new LinkUrlNeededEventArgs(form.Result);
                LinkUrlNeeded?.Invoke(this, e);
                if (inLink)
                {
                    Document.SetAttribute(start, "href", e.Url);
                    return;
                }
                string content = Document.SelectionLength > 0 ? Document.SelectedHtml : HttpUtility.HtmlEncode(form.Result);
                Document.ReplaceSelection("<a href=\"" + HttpUtility.HtmlAttributeEncode(e.Url) + "\">" + content + "</a>");
            }
        }

        /// <summary>Keeps the content of the link at the caret, without the link.</summary>
        public void RemoveLink()
        {
            if (!Document.FindEnclosingElement("a", out int start, out int length))
                return;
            string element = Document.Html.Substring(start, length);
            string content = Regex.Replace(element, @"^<a(\s[^>]*)?>|</a\s*>$", string.Empty, RegexOptions.IgnoreCase);
            Document.ReplaceRange(start, length, content);
        }

        /// <summary>The link at the caret: its URL, its text, the document's base and whether the caret is in a link.</summary>
        public void GetLink(Action<string, string, string, bool> clickAction)
        {
            if (Document.FindEnclosingElement("a", out int start, out int length))
            {
                string element = Document.Html.Substring(start, length);
                clickAction(Document.GetAttribute(start, "href") ?? string.Empty, HtmlDocumentEditor.ToText(element), string.Empty, true);
            }
            else
            {
                clickAction(string.Empty, string.Empty, string.Empty, false);
            }
        }

        #endregion

        #region Images

        /// <summary>Asks for an image file and puts it in.</summary>
        public void InsertImage()
        {
            using (var dialog = new OpenFileDialog { Filter = HtmlEditingResources.ImageFilter })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    InsertImage(dialog.FileName);
            }
        }

        /// <summary>Puts the image file in, at the default insert size.</summary>
        public void InsertImage(string fileName)
        {
            string src;
            if (InsertImagesAsBase64Encoded)
            {
                string extension = Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
                string mime = extension == "jpg" ? "jpeg" : extension == "svg" ? "svg+xml" : extension;
                src = "data:image/" + mime + ";base64," + Convert.ToBase64String(File.ReadAllBytes(fileName));
            }
            else
            {
                src = new Uri(Path.GetFullPath(fileName)).AbsoluteUri;
            }
            Document.ReplaceSelection("<img src=\"" + HttpUtility.HtmlAttributeEncode(src) + "\"" + sizeAttribute(DefaultImageInsertSize) + ">");
            selectInsertedImage();
        }

        /// <summary>Asks for an image's URL and puts the image in, linked from there.</summary>
        public void InsertImageAsLink()
        {
            using (var form = new FormInputBox(HtmlEditingResources.InsertImageAsLink, HtmlEditingResources.ImageUrl))
            {
                if (form.ShowDialog(FindForm()) == DialogResult.OK && form.Result.Length > 0)
                {
                    Document.ReplaceSelection("<img src=\"" + HttpUtility.HtmlAttributeEncode(form.Result) + "\"" + sizeAttribute(DefaultImageInsertSize) + ">");
                    selectInsertedImage();
                }
            }
        }

        /// <summary>The selected image's attributes; the callback is not called when no image is selected.</summary>
        public void GetImageAttributes(Action<HtmlImageProperty> callback, bool realSize)
        {
            if (!Document.FindEnclosingElement("img", out int start, out _))
                return;
            var property = new HtmlImageProperty
            {
                Src = Document.GetAttribute(start, "src"),
                Alt = Document.GetAttribute(start, "alt") ?? string.Empty,
            };
            string size = Document.GetAttribute(start, "data-size");
            property.ImageSize = size != null && Enum.TryParse(size, true, out ImageSize parsed) ? parsed :
                Document.GetAttribute(start, "width") != null ? ImageSize.Custom : ImageSize.Original;
            int.TryParse(Document.GetAttribute(start, "width"), out int width);
            int.TryParse(Document.GetAttribute(start, "height"), out int height);
            Size natural = naturalSize(property.Src);
            property.RealSize = width > 0 && height > 0 ? new Size(width, height) : realSize ? natural : new Size(width, height);
            if (!natural.IsEmpty)
            {
                property.MaxImageSize = natural.Width >= presetWidth(ImageSize.Large) ? ImageSize.Large :
                    natural.Width >= presetWidth(ImageSize.Medium) ? ImageSize.Medium :
                    natural.Width >= presetWidth(ImageSize.Small) ? ImageSize.Small : ImageSize.Original;
            }
            callback(property);
        }

        /// <summary>The width, in pixels, an image is shown at in a preset size.</summary>
        private static int presetWidth(ImageSize size) => size == ImageSize.Small ? 320 : size == ImageSize.Medium ? 640 : 1024;

        /// <summary>The size of the picture of a file or data: source; empty for another (a web address is not fetched for it) or when it can't be read.</summary>
        private static Size naturalSize(string src)
        {
            if (string.IsNullOrEmpty(src) || !(src.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || src.StartsWith("data:", StringComparison.OrdinalIgnoreCase)))
                return Size.Empty;
            var handler = MailClient.UI.Mail.ImageHandlers.ImageHandlerFactory.GetImageHandler(src);
            Stream stream = null;
            try
            {
                stream = handler?.GetDataStream();
                if (stream == null)
                    return Size.Empty;
                using (var image = Image.FromStream(stream))
                    return image.Size;
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is FormatException)
            {
                return Size.Empty;
            }
            finally
            {
                if (stream != null)
                    handler.CloseDataStream(stream);
            }
        }

        public void SetImageSize(ImageSize size)
        {
            if (!Document.FindEnclosingElement("img", out int start, out _))
                return;
            Document.SetAttribute(start, "width", null);
            Document.SetAttribute(start, "height", null);
            Document.SetAttribute(start, "data-size", size == ImageSize.Original ? null : size.ToString().ToLowerInvariant());
        }

        public void SetImageSize(Size size)
        {
            if (!Document.FindEnclosingElement("img", out int start, out _))
                return;
            Document.SetAttribute(start, "data-size", null);
            Document.SetAttribute(start, "width", size.Width.ToString());
            Document.SetAttribute(start, "height", size.Height.ToString());
        }

        /// <summary>Asks for the selected image's size ("width x height").</summary>
        public void ShowImageProperties()
        {
            GetImageAttributes(image =>
            {
                string current = image.RealSize.IsEmpty ? string.Empty : image.RealSize.Width + " x " + image.RealSize.Height;
                using (var form = new FormInputBox(HtmlEditingResources.ImageProperties, HtmlEditingResources.ImageSizePrompt, current))
                {
                    if (form.ShowDialog(FindForm()) != DialogResult.OK)
                        return;
                    var m = Regex.Match(form.Result, @"^\s*(\d+)\s*[xX×]\s*(\d+)\s*$");
                    if (m.Success)
                        SetImageSize(new Size(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
                }
            }, true);
        }

        public void SetImageAlt(string alt)
        {
            if (Document.FindEnclosingElement("img", out int start, out _))
                Document.SetAttribute(start, "alt", alt ?? string.Empty);
        }

        public void SetImageSrc(string src)
        {
            if (Document.FindEnclosingElement("img", out int start, out _))
                Document.SetAttribute(start, "src", src);
        }

        /// <summary>Sets the selected image's source as the writer writes it (a data: URI).</summary>
        public void SetImageSrcNoValidation(Action<StringBuilder> writeSource)
        {
            var sb = new StringBuilder();
            writeSource(sb);
            SetImageSrc(sb.ToString());
        }

        private static string sizeAttribute(ImageSize size) =>
            size == ImageSize.Original ? string.Empty : " data-size=\"" + size.ToString().ToLowerInvariant() + "\"";

        private void selectInsertedImage()
        {
            int start = Document.Html.LastIndexOf("<img", Document.SelectionStart, StringComparison.OrdinalIgnoreCase);
            if (start >= 0)
            {
                Document.Select(start, Document.SelectionStart - start);
                imageSelected = true;
                notifyEditor("imageSelected");
            }
        }

        #endregion

        /// <summary>An edit shows in the page without loading it again; only a document loaded (LoadDocumentHtml) is a new page.</summary>
        private void Document_Changed(object sender, EventArgs e)
        {
            if (loading)
                return;
            WebView?.MainFrame.LoadHtmlString(DocumentHtml, null);
            Modified?.Invoke(this, EventArgs.Empty);
            tellContentHeight();
        }
    }
}
