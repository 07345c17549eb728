using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlEditorControl;
using MailClient.SpellChecker;
using MailClient.UI.Controls;

namespace MailClient.UI.SpellChecker
{
    /// <summary>
    /// The spelling check of an HTML editor's document: the words of the editor's context menu get
    /// their suggestions here and are added to (or removed from) the user's words; while Active, the
    /// misspelt words of the document are kept in Misspellings.
    /// </summary>
    public class DocumentSpellChecker : Component
    {
        private static readonly Regex wordPattern = new Regex(@"[\p{L}\p{M}][\p{L}\p{M}']*", RegexOptions.Compiled);
        private ControlHtmlEditor editorControl;
        private bool active;
        private List<string> misspellings = new List<string>();

        public DocumentSpellChecker()
        {
        }

        public DocumentSpellChecker(IContainer container)
        {
            container?.Add(this);
        }

        public HunspellSpellChecker SpellChecker { get; set; }

        /// <summary>Whether the document is checked as it is written.</summary>
        public bool Active
        {
            get => active;
            set
            {
                active = value;
                Recheck();
            }
        }

        /// <summary>The misspelt words of the document, in order, found by the last check.</summary>
        public IReadOnlyList<string> Misspellings => misspellings;

        /// <summary>The editor checked; its context menu's spelling events are answered here.</summary>
        public ControlHtmlEditor EditorControl
        {
            get => editorControl;
            set
            {
                if (editorControl != null)
                {
                    editorControl.SuggestionsNeeded -= editorControl_SuggestionsNeeded;
                    editorControl.AddCurrentWordToDictionary -= editorControl_AddCurrentWordToDictionary;
                    editorControl.RemoveCurrentWordFromDictionary -= editorControl_RemoveCurrentWordFromDictionary;
                    editorControl.WebBrowser.Modified -= webBrowser_Modified;
                }
                editorControl = value;
                if (editorControl != null)
                {
                    editorControl.SuggestionsNeeded += editorControl_SuggestionsNeeded;
                    editorControl.AddCurrentWordToDictionary += editorControl_AddCurrentWordToDictionary;
                    editorControl.RemoveCurrentWordFromDictionary += editorControl_RemoveCurrentWordFromDictionary;
                    editorControl.WebBrowser.Modified += webBrowser_Modified;
                }
            }
        }

        /// <summary>Checks the whole document again (only while Active and with a checker); the document's changes do so too.</summary>
        public void Recheck()
        {
            misspellings = active && SpellChecker != null && editorControl != null
                ? findMisspellings(editorControl.WebBrowser.Document.Text).Select(m => m.Value).ToList()
                : new List<string>();
        }

        /// <summary>Selects the first misspelt word after the selection (going round to the document's start).</summary>
        public void MarkNextMisspelling()
        {
            if (SpellChecker == null || editorControl == null)
                return;
            HtmlDocumentEditor document = editorControl.WebBrowser.Document;
            var words = textWords(document.Html).Where(w => !SpellChecker.Check(w.Word)).ToList();
            if (words.Count == 0)
                return;
            int from = document.SelectionStart + document.SelectionLength;
            var next = words.FirstOrDefault(w => w.Offset >= from);
            if (next.Word == null)
                next = words[0];
            editorControl.WebBrowser.Select(next.Offset, next.Word.Length);
        }

        /// <summary>Checks the whole document: Misspellings holds every misspelt word.</summary>
        public void MarkAllMisspellings()
        {
            misspellings = SpellChecker != null && editorControl != null
                ? findMisspellings(editorControl.WebBrowser.Document.Text).Select(m => m.Value).ToList()
                : new List<string>();
        }

        private IEnumerable<Match> findMisspellings(string text) =>
            wordPattern.Matches(text).Cast<Match>().Where(m => !SpellChecker.Check(m.Value.Trim('\'')));

        /// <summary>The words of the document's text (outside tags and entities), with their offsets in the HTML.</summary>
        private static IEnumerable<(string Word, int Offset)> textWords(string html)
        {
            foreach (Match text in Regex.Matches(html, @"(?<=^|>)[^<]+"))
            {
                foreach (Match word in wordPattern.Matches(text.Value))
                {
                    if (word.Index > 0 && text.Value[word.Index - 1] == '&')
                        continue;
                    yield return (word.Value, text.Index + word.Index);
                }
            }
        }

        /// <summary>The document is checked again as it is written.</summary>
        private void webBrowser_Modified(object sender, EventArgs e) => Recheck();

        private void editorControl_SuggestionsNeeded(object sender, ControlHtmlEditor.HtmlControlSuggestionsCheckEventArgs e)
        {
            if (SpellChecker == null || !active)
            {
                e.Suggestions = null;
                return;
            }
            e.WordInDictionary = SpellChecker.Check(e.Word);
            e.IsCustomWord = SpellChecker.IsCustomWord(e.Word);
            e.Suggestions = e.WordInDictionary ? Array.Empty<string>() : SpellChecker.Suggest(e.Word);
        }

        private void editorControl_AddCurrentWordToDictionary(object sender, ControlHtmlEditor.HtmlControlAddToDictionaryEventArgs e)
        {
            SpellChecker?.AddCustomWord(e.Word);
            editorControl.SpellCheckerHandler?.OnSpellCheckerNeedsUpdate();
            Recheck();
        }

        private void editorControl_RemoveCurrentWordFromDictionary(object sender, ControlHtmlEditor.HtmlControlAddToDictionaryEventArgs e)
        {
            SpellChecker?.RemoveCustomWord(e.Word);
            editorControl.SpellCheckerHandler?.OnSpellCheckerNeedsUpdate();
            Recheck();
        }
    }
}
