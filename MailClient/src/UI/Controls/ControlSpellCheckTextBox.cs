using System;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.Dictionaries;
using MailClient.SpellChecker;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// A one-line text box whose context menu offers, for a misspelt word at the caret, the spelling
    /// checker's suggestions (a click puts one in the word's place).
    /// </summary>
    public class ControlSpellCheckTextBox : System.Windows.Forms.TextBox
    {
        private static readonly Regex wordPattern = new Regex(@"[\p{L}\p{M}][\p{L}\p{M}']*", RegexOptions.Compiled);
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public ControlSpellCheckTextBox()
        {
            ContextMenuStrip = menu;
            menu.Opening += menu_Opening;
        }

        /// <summary>The spelling check the box's words are checked with; none to check nothing.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SpellCheckerHandler SpellCheckerHandler { get; set; }

        /// <summary>The word at the caret, with its start; null when the caret is not in a word.</summary>
        public Match WordAtCaret()
        {
            foreach (Match word in wordPattern.Matches(Text))
            {
                if (SelectionStart >= word.Index && SelectionStart <= word.Index + word.Length)
                    return word;
            }
            return null;
        }

        /// <summary>The suggestions for the word at the caret; empty when it is spelt right or there is no checker.</summary>
        public string[] GetSuggestions()
        {
            var word = WordAtCaret();
            HunspellSpellChecker checker = getChecker();
            if (word == null || checker == null || checker.Check(word.Value))
                return Array.Empty<string>();
            return checker.Suggest(word.Value);
        }

        /// <summary>Puts the word in place of the word at the caret.</summary>
        public void ReplaceWordAtCaret(string replacement)
        {
            var word = WordAtCaret();
            if (word == null)
                return;
            Text = Text.Remove(word.Index, word.Length).Insert(word.Index, replacement);
            SelectionStart = word.Index + replacement.Length;
        }

        private HunspellSpellChecker getChecker()
        {
            if (SpellCheckerHandler == null || !SpellCheckerHandler.SpellCheckerSettings.UseSpellChecker)
                return null;
            try
            {
                return SpellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        private void menu_Opening(object sender, CancelEventArgs e)
        {
            menu.Items.Clear();
            foreach (string suggestion in GetSuggestions())
            {
                string replacement = suggestion;
                menu.Items.Add(suggestion, null, (s, a) => ReplaceWordAtCaret(replacement));
            }
            if (menu.Items.Count > 0)
                menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem(Resources.UI.HtmlEditorDialogs.Cut, null, (s, a) => Cut()) { Enabled = SelectionLength > 0 });
            menu.Items.Add(new ToolStripMenuItem(Resources.UI.HtmlEditorDialogs.Copy, null, (s, a) => Copy()) { Enabled = SelectionLength > 0 });
            menu.Items.Add(new ToolStripMenuItem(Resources.UI.HtmlEditorDialogs.Paste, null, (s, a) => Paste()));
        }
    }
}
