/*
 * Walks the text of an HTML body one misspelt word at a time. findNext scans from position for the
 * next word the checker rejects and shows it with suggestions. Change and Ignore then edit html or
 * move position before calling findNext again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using MailClient.Resources.UI;
using MailClient.SpellChecker;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The spelling check of a whole document, word by word: each misspelt word is shown with its
    /// suggestions, to change or to ignore. OK ends it with the document as changed (GetInnerHtml).
    /// </summary>
    public class FormSpellCheck : Form
    {
        /// <summary>
        /// A text run is everything from the start, or from a &gt;, up to the next &lt;, so tag
        /// names and attributes are never checked.
        /// </summary>
        private static readonly Regex textPattern = new Regex(@"(?<=^|>)[^<]+", RegexOptions.Compiled);
        /// <summary>
        /// A word starts with a letter or mark and may go on with letters, marks and apostrophes,
        /// so "don't" is one word.
        /// </summary>
        private static readonly Regex wordPattern = new Regex(@"[\p{L}\p{M}][\p{L}\p{M}']*", RegexOptions.Compiled);

        private readonly HashSet<string> ignored = new HashSet<string>();
        private readonly TextBox textWord = new TextBox { Dock = DockStyle.Top };
        private readonly Label labelWord = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly ListBox listSuggestions = new ListBox { Dock = DockStyle.Fill };
        private readonly Button buttonChange = new Button { Text = HtmlEditorDialogs.Change };
        private readonly Button buttonChangeAll = new Button { Text = HtmlEditorDialogs.ChangeAll };
        private readonly Button buttonIgnore = new Button { Text = HtmlEditorDialogs.Ignore };
        private readonly Button buttonIgnoreAll = new Button { Text = HtmlEditorDialogs.IgnoreAll };
        private readonly Button buttonOK = new Button { Text = HtmlEditorDialogs.OK, DialogResult = DialogResult.OK };
        private readonly Button buttonCancel = new Button { Text = HtmlEditorDialogs.Cancel, DialogResult = DialogResult.Cancel };
        private HunspellSpellChecker spellChecker;
        private string html;
        /// <summary>
        /// Offset in html before which words are not checked again; Change and Ignore move it past
        /// the word they handled.
        /// </summary>
        private int position;
        private Match current;

        public FormSpellCheck(HunspellSpellChecker spellChecker, string innerHtml)
        {
            this.spellChecker = spellChecker;
            // Singleline lets .* cross line breaks, and because it is greedy it runs to the last
            // </body>. Without a body element, the whole input is checked.
            var body = Regex.Match(innerHtml ?? string.Empty, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = body.Success ? body.Groups[1].Value : innerHtml ?? string.Empty;

            Text = HtmlEditorDialogs.SpellCheck;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 280);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonChange, buttonChangeAll, buttonIgnore, buttonIgnoreAll, buttonOK, buttonCancel });
            Controls.Add(listSuggestions);
            Controls.Add(new Label { Dock = DockStyle.Top, AutoSize = true, Text = HtmlEditorDialogs.Suggestions });
            Controls.Add(textWord);
            Controls.Add(labelWord);
            Controls.Add(buttons);
            CancelButton = buttonCancel;

            buttonChange.Click += (sender, e) => Change(textWord.Text, false);
            buttonChangeAll.Click += (sender, e) => Change(textWord.Text, true);
            buttonIgnore.Click += (sender, e) => Ignore(false);
            buttonIgnoreAll.Click += (sender, e) => Ignore(true);
            // The window is shown modeless, so its result alone does not close it.
            buttonOK.Click += (sender, e) => Close();
            buttonCancel.Click += (sender, e) => Close();
            listSuggestions.SelectedIndexChanged += (sender, e) =>
            {
                if (listSuggestions.SelectedItem != null)
                    textWord.Text = (string)listSuggestions.SelectedItem;
            };
            findNext();
        }

        /// <summary>The misspelt word shown; null once the check is complete.</summary>
        public string CurrentWord => current?.Value;

        /// <summary>The suggestions for the word shown.</summary>
        public IReadOnlyList<string> Suggestions
        {
            get
            {
                var list = new List<string>();
                foreach (object item in listSuggestions.Items)
                    list.Add((string)item);
                return list;
            }
        }

        public void SetSpellChecker(HunspellSpellChecker spellChecker)
        {
            this.spellChecker = spellChecker;
            // Starting again from the top rechecks the remaining words against the new dictionary.
            // Changes already made and words ignored for all are kept.
            position = 0;
            findNext();
        }

        /// <summary>The document as changed, given once the closing that asks for it is over (as the page answers).</summary>
        public void GetInnerHtml(Action<string> callback) => BeginInvoke(callback, html);

        /// <summary>Puts the word in place of the word shown (and, for all, of every same word after it), then goes on.</summary>
        public void Change(string replacement, bool all)
        {
            if (current == null)
                return;
            string word = current.Value;
            // The replacement is HTML-encoded so that characters such as < or & stay text in the
            // markup.
            string encoded = HttpUtility.HtmlEncode(replacement ?? string.Empty);
            html = html.Remove(current.Index, current.Length).Insert(current.Index, encoded);
            // Position moves past the inserted text, so the replacement is not checked again:
            // changing "teh" at 10 to "the" sets position to 13.
            position = current.Index + encoded.Length;
            if (all)
            {
                // Change All touches only text runs after position, and only whole words: the
                // lookarounds stop "teh" from matching inside "tehx". The ^ in the text pattern
                // lets the stretch from position to the next tag count as a text run.
                html = html.Substring(0, position) + textPattern.Replace(html.Substring(position),
                    text => Regex.Replace(text.Value, @"(?<![\p{L}\p{M}'])" + Regex.Escape(word) + @"(?![\p{L}\p{M}'])", encoded));
            }
            findNext();
        }

        /// <summary>Goes on past the word shown (and, for all, past every same word).</summary>
        public void Ignore(bool all)
        {
            if (current == null)
                return;
            if (all)
                ignored.Add(current.Value);
            position = current.Index + current.Length;
            findNext();
        }

        private void findNext()
        {
            // Cleared first, so that when nothing is found current stays null and the word buttons
            // turn off.
            current = null;
            listSuggestions.Items.Clear();
            foreach (Match text in textPattern.Matches(html))
            {
                foreach (Match word in wordPattern.Matches(text.Value))
                {
                    int index = text.Index + word.Index;
                    // Words that start before position are skipped. So are letters directly after
                    // &, since they belong to an entity name such as &nbsp;.
                    if (index < position || (word.Index > 0 && text.Value[word.Index - 1] == '&'))
                        continue;
                    // Outer apostrophes are stripped before checking, so 'hello' is checked as
                    // hello. With no checker set, every word passes.
                    string value = word.Value.Trim('\'');
                    if (ignored.Contains(value) || spellChecker == null || spellChecker.Check(value))
                        continue;
                    // findAt returns a Match on html itself, at the word's offset, so that Change
                    // can cut it out.
                    current = findAt(index, word.Value);
                    labelWord.Text = HtmlEditorDialogs.NotInDictionary + " " + value;
                    textWord.Text = value;
                    foreach (string suggestion in spellChecker.Suggest(value))
                        listSuggestions.Items.Add(suggestion);
                    // Preselecting the first suggestion also puts it in the word box, through
                    // SelectedIndexChanged, in place of the word.
                    if (listSuggestions.Items.Count > 0)
                        listSuggestions.SelectedIndex = 0;
                    updateButtons();
                    return;
                }
            }
            labelWord.Text = HtmlEditorDialogs.SpellCheckComplete;
            textWord.Text = string.Empty;
            updateButtons();
        }

        /// <summary>
        /// The search starts at index, where the word was just found, so the first match is that
        /// occurrence.
        /// </summary>
        private Match findAt(int index, string word) => new Regex(Regex.Escape(word)).Match(html, index);

        private void updateButtons()
        {
            // OK and Cancel stay enabled; the other buttons work only while a word is shown.
            buttonChange.Enabled = buttonChangeAll.Enabled = buttonIgnore.Enabled = buttonIgnoreAll.Enabled = current != null;
        }
    }
}
