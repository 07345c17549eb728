/*
 * Exercises the HTML editor through its toolbar, context menu and spell checking, as the composer
 * and the main window's chat view use it. Start brings up the program with an "editor" data
 * folder. InEditor hosts a bare controlMessageEditor in a shown form and loads a document the way
 * the composer does, while InComposer opens the real new-mail window. Toolbar buttons and menu
 * items are fetched by private field name, and private handlers are invoked by reflection, so
 * these tests depend on those member names. After actions, Pump lets queued window messages run so
 * that the browser and the toolbar state catch up before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HtmlEditorControl;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Dictionaries;
using MailClient.UI.Controls;
using MailClient.UI.Controls.ToolStripButtons;
using MailClient.UI.Forms;
using MailClient.UI.Forms.HtmlEditing;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>The HTML editor (ControlHtmlEditor, as controlMessageEditor) of the composer, the event, task and chat windows.</summary>
    public class EditorTests
    {
        private static void Start()
        {
            // The test folders are chosen before the UI-thread work starts the program.
            TestFolders.Use();
            // On the program's UI thread, as the other tests: the invoke form belongs to it.
            UiThread.Run(() =>
            {
                TestFolders.StartProgram("editor");
            });
        }

        /// <summary>On the UI thread: an editor in a shown window, its document loaded as the composer loads it.</summary>
        private static void InEditor(string html, Action<controlMessageEditor> act)
        {
            Start();
            UiThread.Run(() =>
            {
                // The form is shown and one message pass is run before LoadDocument, so the editor
                // is created and visible when the document goes in.
                using var form = new Form { Size = new System.Drawing.Size(800, 600) };
                var editor = new controlMessageEditor { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                Application.DoEvents();
                editor.LoadDocument(html, controlMessageEditor.CssAppendType.AppendAll, false);
                act(editor);
                form.Close();
            });
        }

        /// <summary>On the UI thread: the new mail composer shown, and its editor.</summary>
        private static void InComposer(Action<controlMessageEditor> act)
        {
            Start();
            UiThread.Run(() =>
            {
                using var form = formSendMail.CreateNew();
                form.Show();
                Pump();
                act(Reflect.Field<controlMessageEditor>(form, "controlMessageEditor"));
                form.Close();
            });
        }

        /// <summary>
        /// A fixed five passes of the message loop; it does not wait for any condition.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        private static T Item<T>(ControlHtmlEditor editor, string name) => Reflect.Field<T>(editor, name);

        /// <summary>
        /// Reads the document's HTML as the browser holds it, so assertions compare exact markup.
        /// </summary>
        private static string Html(ControlHtmlEditor editor) => editor.WebBrowser.Document.Html;

        /// <summary>Calls the editor's own (private) method, as the browser's or the tool strip's event does.</summary>
        private static object Call(ControlHtmlEditor editor, string name, params object[] args) =>
            typeof(ControlHtmlEditor).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, args);

        [Fact]
        public void BoldTogglesAndTheToolbarFollowsTheSelectionsFont()
        {
            InEditor("<p>Hello</p>", editor =>
            {
                // formatted counts FormattingApplied events.
                var bold = Item<ControlToolStripButton>(editor, "stripButton_Bold");
                var formatted = 0;
                editor.FormattingApplied += (s, e) => formatted++;

                // Two clicks toggle: the first sets bold and raises FormattingApplied, the second
                // clears it again.
                bold.PerformClick();
                Pump();
                Assert.True(bold.Checked);
                Assert.True(formatted > 0);

                bold.PerformClick();
                Pump();
                Assert.False(bold.Checked);

                Item<ControlToolStripButton>(editor, "stripButton_Italic").PerformClick();
                Item<ControlToolStripButton>(editor, "stripButton_Underline").PerformClick();
                Pump();
                Assert.True(Item<ControlToolStripButton>(editor, "stripButton_Italic").Checked);
                Assert.True(Item<ControlToolStripButton>(editor, "stripButton_Underline").Checked);

                // The font as the page gives it (a CSS list) is shown by its first family, unquoted.
                editor.WebBrowser.SetFont("\"Segoe UI\", Arial");
                editor.WebBrowser.SetFontSize(11f, System.Drawing.GraphicsUnit.Point);
                Pump();
                var font = Item<ControlToolStripButtonFontSelector>(editor, "stripButton_Font");
                Assert.Equal("Segoe UI", font.SelectedFont);
                // Only a positive size is checked, not the exact 11 points.
                Assert.True(font.FontSize > 0);

                // Picking a font on the toolbar sets it at the selection.
                font.SelectFont("Tahoma");
                // GetFontAttributes calls back with the font at the selection.
                editor.WebBrowser.GetFontAttributes(f => Assert.Equal("Tahoma", f.Name));
            });
        }

        [Fact]
        public void TheNewMailComposerHoldsALinkATableAndPastedTextAndShowsBoldChecked()
        {
            Start();
            UiThread.Run(() =>
            {
                using var form = formSendMail.CreateNew();
                form.Show();
                Pump();
                var editor = Reflect.Field<controlMessageEditor>(form, "controlMessageEditor");

                // The callback answers the link prompt by setting the URL and DialogResult.OK,
                // which closes it.
                Reflect.WhenOpen<FormInputBox>(f =>
                {
                    Reflect.Field<System.Windows.Forms.TextBox>(f, "textResult").Text = "https://example.org/";
                    f.DialogResult = DialogResult.OK;
                });
                Item<ControlToolStripButton>(editor, "stripButton_InsertLink").PerformClick();
                // SelectTableSize inserts a table as choosing a size in the designer does.
                Item<ControlToolStripButtonTableDesigner>(editor, "stripButton_InsertTable").SelectTableSize(2, 2);
                Clipboard.SetText("pasted words");
                Item<ControlToolStripButton>(editor, "stripButton_Paste").PerformClick();
                Item<ControlToolStripButton>(editor, "stripButton_Bold").PerformClick();
                Pump();

                // The cleaned HTML is checked here, not the raw document.
                string html = editor.WebBrowser.GetCleanedDocumentHtml();
                Assert.Contains("<a href=\"https://example.org/\">", html);
                Assert.Contains("<table", html);
                Assert.Contains("pasted words", html);
                Assert.True(Item<ControlToolStripButton>(editor, "stripButton_Bold").Checked);
                form.Close();
            });
        }

        [Fact]
        public void LinkTableLineAndSymbolGoInTheDocumentAndTheLinksCopyTakesHtmlAndUrl()
        {
            InEditor("<p>Hello</p>", editor =>
            {
                Reflect.WhenOpen<FormInputBox>(f =>
                {
                    Reflect.Field<System.Windows.Forms.TextBox>(f, "textResult").Text = "https://example.org/a";
                    f.DialogResult = DialogResult.OK;
                });
                Item<ControlToolStripButton>(editor, "stripButton_InsertLink").PerformClick();
                // With no text selected, the link's text is its URL.
                Assert.Contains("<a href=\"https://example.org/a\">https://example.org/a</a>", Html(editor));

                Item<ControlToolStripButtonTableDesigner>(editor, "stripButton_InsertTable").SelectTableSize(2, 3);
                // From the table's start onward, 2 rows of 3 columns are expected. Splitting on a
                // tag gives one more piece than there are tags, so "<tr>" yields 3 pieces for 2
                // rows and "<td>" yields 7 pieces for 6 cells.
                string table = Html(editor).Substring(Html(editor).IndexOf("<table", StringComparison.Ordinal));
                Assert.Equal(2, table.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
                Assert.Equal(6, table.Split(new[] { "<td>" }, StringSplitOptions.None).Length - 1);

                Item<ToolStripMenuItemEx>(editor, "menuItem_Context_Insert_Line").PerformClick();
                // The line goes at the end, after the table.
                Assert.EndsWith("<hr>", Html(editor));

                // Pick chooses the character in the symbol window. Document.Text is plain text, so
                // the symbol ends it.
                Reflect.WhenOpen<FormInsertSymbol>(f => f.Pick("©"));
                Item<ControlToolStripButton>(editor, "stripButton_InsertSymbol").PerformClick();
                Assert.EndsWith("©", editor.WebBrowser.Document.Text);

                // The link's Copy, with the caret in the link.
                int inLink = Html(editor).IndexOf("https://example.org/a</a>", StringComparison.Ordinal) + 2;
                // Adding two to the offset of the link text puts the caret inside the link. Copy
                // link then puts an HTML anchor and the plain URL on the clipboard.
                editor.WebBrowser.Select(inLink, 0);
                Item<ToolStripMenuItemEx>(editor, "menuItem_Context_CopyLink").PerformClick();
                var data = Clipboard.GetDataObject();
                Assert.Contains("<a href=\"https://example.org/a\">https://example.org/a</a>", (string)data.GetData(DataFormats.Html));
                Assert.Equal("https://example.org/a", Clipboard.GetText());
            });
        }

        [Fact]
        public void PastesTextHtmlAndRtfAndQuotesAndAnEmptyClipboardPastesNothing()
        {
            InEditor("", editor =>
            {
                var paste = Item<ControlToolStripButton>(editor, "stripButton_Paste");

                // Plain text is HTML-escaped on paste: "<" becomes "&lt;".
                Clipboard.SetText("one < two");
                paste.PerformClick();
                Assert.Equal("one &lt; two", Html(editor));

                editor.WebBrowser.SetInnerHtml(string.Empty);
                var html = new DataObject();
                // GetHtmlFormat wraps the fragment in the clipboard's HTML format.
                html.SetData(DataFormats.Html, MailClient.UI.DataObjects.ClipboardHelper.GetHtmlFormat("<b>bold</b> text"));
                Clipboard.SetDataObject(html, true);
                paste.PerformClick();
                // Formatted is the default paste format.
                Assert.Contains("<b>bold</b>", Html(editor));
                // Switching to Html through the paste options afterwards keeps the bold markup.
                Item<ControlToolStripButtonPasteOptions>(editor, "buttonPaste").SelectFormat(PasteFormat.Html);
                Assert.Contains("<b>bold</b>", Html(editor));

                editor.WebBrowser.SetInnerHtml(string.Empty);
                var rtf = new DataObject();
                rtf.SetData(DataFormats.Rtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Hello {\b world}\par}");
                Clipboard.SetDataObject(rtf, true);
                paste.PerformClick();
                // After the RTF paste, choosing Rtf renders the bold group as strong.
                Item<ControlToolStripButtonPasteOptions>(editor, "buttonPaste").SelectFormat(PasteFormat.Rtf);
                Assert.Contains("<strong>world</strong>", Html(editor));

                editor.WebBrowser.SetInnerHtml(string.Empty);
                Clipboard.SetText("quoted");
                // Pasting as a quote wraps the text in a div of class quote.
                Item<ToolStripMenuItemEx>(editor, "menuItem_Context_PasteAsQuote").PerformClick();
                Assert.Equal("<div class='quote'>quoted</div>", Html(editor));

                editor.WebBrowser.SetInnerHtml("kept");
                // With an empty clipboard, Paste leaves the document as it was.
                Clipboard.Clear();
                paste.PerformClick();
                Assert.Equal("kept", Html(editor));
            });
        }

        [Fact]
        public void AMisspeltWordGetsSuggestionsAndAChosenOneReplacesItAndAnUnknownLanguageIsIgnored()
        {
            InEditor("<p>Helo world</p>", editor =>
            {
                // The handler is attached to this editor and switched on before any checks.
                var handler = new SpellCheckerHandler(SpellCheckerSettings.EmailSettings, editor);
                editor.SpellCheckerHandler = handler;
                editor.SpellCheckerActive = true;
                string language = SpellCheckerSettings.EmailSettings.ActiveSetting.FilePair.CultureString;

                // An unknown culture is rejected with false and leaves the active language as it
                // was; the browser's spell-check language stays "en".
                Assert.False(SpellCheckerSettings.EmailSettings.SetActiveLanguage("xx-XX"));
                Assert.Equal(language, SpellCheckerSettings.EmailSettings.ActiveSetting.FilePair.CultureString);
                Assert.Equal("en", editor.WebBrowser.SpellCheckLanguage);
                Assert.Contains("Helo", editor.SpellChecker.Misspellings);

                // The context menu at the word, as the browser opens it.
                editor.WebBrowser.Select(Html(editor).IndexOf("Helo", StringComparison.Ordinal) + 2, 0);
                // The two callbacks nest so that ShowContextMenu receives both the font and the
                // selection attributes, and it builds the menu as when the browser opens one with
                // the caret inside the word. Suggestion items are the ones tagged "suggestion".
                editor.WebBrowser.GetFontAttributes(font => editor.WebBrowser.GetSelectionAttributes(selection =>
                    Call(editor, "ShowContextMenu", ContextMenuArgs(), font, selection)));
                Pump();
                var menu = (ContextMenuStrip)editor.ContextMenu;
                var suggestions = menu.Items.Cast<System.Windows.Forms.ToolStripItem>().Where(i => "suggestion".Equals(i.Tag)).ToList();
                menu.Close();
                Assert.Contains(suggestions, i => i.Text == "Hello");

                // Clicking a suggestion replaces the word in place and leaves the rest of the
                // paragraph unchanged.
                suggestions.First(i => i.Text == "Hello").PerformClick();
                Assert.Equal("<p>Hello world</p>", Html(editor));
            });
        }

        [Fact]
        public void TheComposersEditorOffersSuggestionsAndTheLanguagesOfTheMailSettings()
        {
            InComposer(editor =>
            {
                editor.WebBrowser.SetInnerHtml("<p>Mispeled</p>");
                // "<p>" takes offsets 0 to 2, so offset 5 falls inside "Mispeled".
                editor.WebBrowser.Select(5, 0);
                editor.WebBrowser.GetFontAttributes(font => editor.WebBrowser.GetSelectionAttributes(selection =>
                    Call(editor, "ShowContextMenu", ContextMenuArgs(), font, selection)));
                Pump();
                var menu = (ContextMenuStrip)editor.ContextMenu;
                var suggestions = menu.Items.Cast<System.Windows.Forms.ToolStripItem>().Where(i => "suggestion".Equals(i.Tag)).Select(i => i.Text).ToList();
                var languages = Item<ToolStripMenuItemEx>(editor, "menuItem_Context_SpellCheckLanguage").DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Tag).ToList();
                menu.Close();
                Assert.Contains("Misspelled", suggestions);
                // The language submenu's tags are culture strings, and only the active email
                // culture is offered.
                Assert.Equal(new object[] { SpellCheckerSettings.EmailSettings.ActiveSetting.FilePair.CultureString }, languages);
            });
        }

        [Fact]
        public void TheSpellingWindowClosesWithOkBringingTheChangeAndOpensAgainToCloseWithEscape()
        {
            InComposer(editor =>
            {
                // The same steps run twice: OK applies the change and Escape discards it, and the
                // spelling window must be closed both times.
                foreach (bool ok in new[] { true, false })
                {
                    editor.WebBrowser.SetInnerHtml("<p>Mispeled</p>");
                    editor.ShowSpellCheckForm();
                    Pump();
                    var spelling = Application.OpenForms.OfType<FormSpellCheck>().Single();
                    spelling.Change("Misspelled", false);
                    if (ok)
                        Reflect.Field<Button>(spelling, "buttonOK").PerformClick();
                    else
                        Reflect.Call(spelling, "ProcessDialogKey", Keys.Escape);
                    Pump();
                    Assert.Empty(Application.OpenForms.OfType<FormSpellCheck>());
                    Assert.Equal(ok ? "<p>Misspelled</p>" : "<p>Mispeled</p>", Html(editor));
                }
            });
        }

        [Fact]
        public void ACharacterTypedInTheMainWindowsChatEditorIsTheEditorsNotTheToolsMenusMnemonic()
        {
            Start();
            UiThread.Run(() =>
            {
                using var main = new formMain();
                main.Show();
                main.ShowChatView();
                Pump();
                var browser = main.ChatView.TextBox.WebBrowser;
                browser.Focus();
                // A "t" (WM_CHAR) as the message loop offers it to the focused control before it reaches it.
                var message = Message.Create(browser.Handle, 0x0102, (IntPtr)'t', IntPtr.Zero);
                // False means the main window does not consume the character as a mnemonic, so it
                // goes on to the editor.
                Assert.False(browser.PreProcessMessage(ref message));
                main.Close();
            });
        }

        [Fact]
        public void AClickInTheComposersEditorGivesItTheKeyboard()
        {
            InComposer(editor =>
            {
                // Focus is moved to the subject first, so the click has to take the keyboard away
                // from it.
                Reflect.Field<TextBox>(editor.FindForm(), "textSubject").Focus();
                Reflect.Call(editor.WebBrowser, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Assert.True(editor.WebBrowser.Focused);
            });
        }

        private static object ContextMenuArgs()
        {
            // The first parameter type of ShowContextMenu is not public, so it is found by
            // reflection and built from a point and empty CefContextMenuParams.
            var type = typeof(ControlHtmlEditor).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetParameters()[0].ParameterType;
            return Activator.CreateInstance(type, new object[] { new System.Drawing.Point(10, 10), new Xilium.CefGlue.CefContextMenuParams() });
        }

        [Fact]
        public void RemovingAButtonRaisesToolBarChangedAndAllowedFormattingHidesTheOthers()
        {
            InEditor("", editor =>
            {
                var bold = Item<ControlToolStripButton>(editor, "stripButton_Bold");
                var changed = 0;
                editor.ToolBarChanged += (s, e) => changed++;
                // Calling the before-context-menu handler with bold makes the remove-button item
                // act on bold. Removing it raises ToolBarChanged once and sets its Position to
                // None.
                Call(editor, "toolStrip_Edit_BeforeContextMenuOpen", editor.Toolbar, new ControlToolStrip.BeforeContextMenuOpenEventArgs(bold));
                Item<ToolStripMenuItemEx>(editor, "menuItem_RemoveButton").PerformClick();
                Assert.Equal(1, changed);
                Assert.Equal(ToolStripItemPosition.None, bold.Position);

                // With only Bold and Italic allowed, bold stays Visible while underline and the
                // table button get Visibility None.
                editor.SetAllowedTextFormatting(ChatAllowedTextFormatting.Bold | ChatAllowedTextFormatting.Italic);
                Assert.Equal(ToolStripItemVisibility.Visible, bold.Visibility);
                Assert.Equal(ToolStripItemVisibility.None, Item<ControlToolStripButton>(editor, "stripButton_Underline").Visibility);
                Assert.Equal(ToolStripItemVisibility.None, Item<ControlToolStripButton>(editor, "stripButton_InsertTable").Visibility);
            });
        }

        [Fact]
        public void ZoomRaisesZoomChangedAndThePlaceholderTextIsEscaped()
        {
            InEditor("", editor =>
            {
                var zoomChanged = 0;
                editor.ZoomChanged += (s, e) => zoomChanged++;
                // Each zoom step moves by 10 from 100, and each step raises ZoomChanged once, two
                // in all.
                Item<ToolStripMenuItemEx>(editor, "menuItem_Context_ZoomIncrease").PerformClick();
                Assert.Equal(110, editor.Zoom);
                Item<ToolStripMenuItemEx>(editor, "menuItem_Context_ZoomDecrease").PerformClick();
                Assert.Equal(100, editor.Zoom);
                Assert.Equal(2, zoomChanged);

                // The placeholder goes HTML-escaped into the body's placeholder attribute when the
                // document loads, so no raw tag appears.
                editor.PlaceholderText = "Don't <b>";
                editor.LoadDocument(string.Empty, controlMessageEditor.CssAppendType.AppendAll, false);
                string placeholder = editor.WebBrowser.BodyAttributes["placeholder"];
                Assert.DoesNotContain("<b>", placeholder);
                Assert.Contains("&lt;b&gt;", placeholder);
            });
        }
    }
}
