// Stands in for the editing part of the HTML editor library's page (which a browser's script
// engine runs): the document is kept here as HTML text with a selection in it, and every edit
// that puts text or HTML at the caret or over the selection is made on that text.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace HtmlEditorControl
{
    /// <summary>
    /// The edited document: its body as HTML text, the selection (offsets in that text, always
    /// between tags), and the undo and redo steps of its edits.
    /// </summary>
    public class HtmlDocumentEditor
    {
        private readonly Stack<(string Html, int Start, int Length)> undo = new Stack<(string, int, int)>();
        private readonly Stack<(string Html, int Start, int Length)> redo = new Stack<(string, int, int)>();
        private string html = string.Empty;

        /// <summary>Raised after every change of the document's HTML.</summary>
        public event EventHandler Changed;

        /// <summary>The body's HTML. Setting it starts a new document: the caret at its end, no undo steps.</summary>
        public string Html
        {
            get => html;
            set
            {
                html = value ?? string.Empty;
                undo.Clear();
                redo.Clear();
                SelectionStart = html.Length;
                SelectionLength = 0;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectionStart { get; private set; }

        public int SelectionLength { get; private set; }

        public string SelectedHtml => html.Substring(SelectionStart, SelectionLength);

        /// <summary>The selection's text: its tags left out, its entities decoded.</summary>
        public string SelectedText => ToText(SelectedHtml);

        public bool CanUndo => undo.Count > 0;

        public bool CanRedo => redo.Count > 0;

        /// <summary>Selects the HTML from start on, moved out of any tag it falls in.</summary>
        public void Select(int start, int length)
        {
            start = Clamp(start);
            int end = OutOfTag(Clamp(start + Math.Max(0, length)));
            start = OutOfTag(start);
            SelectionStart = start;
            SelectionLength = Math.Max(0, end - start);
        }

        public void SelectAll() => Select(0, html.Length);

        /// <summary>Selects the first occurrence of the text in the document's text, true when found.</summary>
        public bool SelectText(string text)
        {
            int index = FindText(text, 0);
            if (index < 0)
                return false;
            Select(index, HttpUtility.HtmlEncode(text).Length);
            return true;
        }

        /// <summary>Puts the HTML in place of the selection; the caret goes after it.</summary>
        public void ReplaceSelection(string newHtml)
        {
            newHtml = newHtml ?? string.Empty;
            PushUndo();
            html = html.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, newHtml);
            SelectionStart += newHtml.Length;
            SelectionLength = 0;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Replaces the range of the HTML (an edit of the document's structure); the selection is kept where it can be.</summary>
        public void ReplaceRange(int start, int length, string newHtml)
        {
            PushUndo();
            html = html.Remove(start, length).Insert(start, newHtml ?? string.Empty);
            SelectionStart = Math.Min(SelectionStart, html.Length);
            SelectionLength = Math.Min(SelectionLength, html.Length - SelectionStart);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The offset one character of text from the offset, forwards or backwards: tags are
        /// stepped over, an entity counts as one character.
        /// </summary>
        public int StepOffset(int offset, bool forward)
        {
            offset = Clamp(offset);
            if (forward)
            {
                while (offset < html.Length && html[offset] == '<')
                    offset = html.IndexOf('>', offset) is int close && close >= 0 ? close + 1 : html.Length;
                if (offset >= html.Length)
                    return html.Length;
                if (html[offset] == '&')
                {
                    int end = html.IndexOf(';', offset);
                    if (end > offset && end - offset <= 10)
                        return end + 1;
                }
                return offset + 1;
            }
            while (offset > 0 && html[offset - 1] == '>')
                offset = Math.Max(0, html.LastIndexOf('<', offset - 1));
            if (offset == 0)
                return 0;
            if (html[offset - 1] == ';')
            {
                int start = html.LastIndexOf('&', offset - 1);
                if (start >= 0 && offset - start <= 11 && html.IndexOf(' ', start, offset - start) < 0)
                    return start;
            }
            return offset - 1;
        }

        /// <summary>The offset past the tags next to the offset, forwards or backwards.</summary>
        public int SkipTags(int offset, bool forward)
        {
            offset = Clamp(offset);
            if (forward)
            {
                while (offset < html.Length && html[offset] == '<')
                {
                    int close = html.IndexOf('>', offset);
                    offset = close < 0 ? html.Length : close + 1;
                }
            }
            else
            {
                while (offset > 0 && html[offset - 1] == '>')
                    offset = Math.Max(0, html.LastIndexOf('<', offset - 1));
            }
            return offset;
        }

        public void Undo() => Step(undo, redo);

        public void Redo() => Step(redo, undo);

        /// <summary>
        /// The innermost element of the tag name (a, table, td, tr, img...) holding the selection's
        /// start: the offset of its start tag and the length up to the end of its end tag.
        /// False when there is none.
        /// </summary>
        public bool FindEnclosingElement(string tagName, out int start, out int length)
        {
            start = length = 0;
            int caret = SelectionStart;
            var open = new Regex("<" + tagName + @"(\s[^>]*)?/?>", RegexOptions.IgnoreCase);
            var close = new Regex("</" + tagName + @"\s*>", RegexOptions.IgnoreCase);
            bool isVoid = string.Equals(tagName, "img", StringComparison.OrdinalIgnoreCase) || string.Equals(tagName, "hr", StringComparison.OrdinalIgnoreCase);
            int best = -1, bestEnd = -1;
            foreach (Match m in open.Matches(html))
            {
                if (m.Index > caret)
                    break;
                int end;
                if (isVoid)
                {
                    end = m.Index + m.Length;
                }
                else
                {
                    // The matching end tag, counting the same elements nested inside.
                    int depth = 1, pos = m.Index + m.Length;
                    end = -1;
                    while (depth > 0)
                    {
                        var nextOpen = open.Match(html, pos);
                        var nextClose = close.Match(html, pos);
                        if (!nextClose.Success)
                            break;
                        if (nextOpen.Success && nextOpen.Index < nextClose.Index)
                        {
                            depth++;
                            pos = nextOpen.Index + nextOpen.Length;
                        }
                        else
                        {
                            depth--;
                            pos = nextClose.Index + nextClose.Length;
                        }
                    }
                    if (depth == 0)
                        end = pos;
                }
                bool holds = isVoid ? caret >= m.Index && caret <= end : caret > m.Index && caret < end;
                if (end > 0 && holds)
                {
                    best = m.Index;
                    bestEnd = end;
                }
            }
            if (best < 0)
                return false;
            start = best;
            length = bestEnd - best;
            return true;
        }

        /// <summary>The value of the attribute in the start tag at the offset, null when it has none.</summary>
        public string GetAttribute(int elementStart, string name)
        {
            string tag = StartTag(elementStart);
            var m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(""(?<v>[^""]*)""|'(?<v>[^']*)'|(?<v>[^\s>]+))", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups["v"].Value) : null;
        }

        /// <summary>Sets (or, for null, removes) the attribute in the start tag at the offset.</summary>
        public void SetAttribute(int elementStart, string name, string value)
        {
            string tag = StartTag(elementStart);
            var attribute = new Regex(@"\s" + name + @"\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.IgnoreCase);
            string newTag = attribute.Replace(tag, string.Empty);
            if (value != null)
            {
                int insertAt = newTag.EndsWith("/>", StringComparison.Ordinal) ? newTag.Length - 2 : newTag.Length - 1;
                newTag = newTag.Insert(insertAt, " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(value) + "\"");
            }
            ReplaceRange(elementStart, tag.Length, newTag);
        }

        /// <summary>The word (letters, digits, apostrophes and the punctuation next to them) at the caret and the caret's place in it.</summary>
        public string GetWordAtCaret(out int positionInWord, out int wordStart)
        {
            int caret = SelectionStart;
            int start = caret, end = caret;
            while (start > 0 && IsWordChar(html[start - 1]))
                start--;
            while (end < html.Length && IsWordChar(html[end]))
                end++;
            positionInWord = caret - start;
            wordStart = start;
            return html.Substring(start, end - start);
        }

        /// <summary>The document's text: its tags left out, its entities decoded, breaks and block ends as new lines.</summary>
        public string Text => ToText(html);

        public static string ToText(string html)
        {
            string text = Regex.Replace(html ?? string.Empty, @"<br\s*/?>|</(p|div|tr|li|h[1-6])>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return HttpUtility.HtmlDecode(text);
        }

        /// <summary>The offset in the HTML of the first occurrence of the text (as HTML) from the offset on, -1 when none.</summary>
        public int FindText(string text, int from)
        {
            if (string.IsNullOrEmpty(text))
                return -1;
            string encoded = HttpUtility.HtmlEncode(text);
            int index = from;
            while ((index = html.IndexOf(encoded, index, StringComparison.Ordinal)) >= 0)
            {
                if (OutOfTag(index) == index)
                    return index;
                index++;
            }
            return -1;
        }

        private static bool IsWordChar(char c) => c != '<' && c != '>' && !char.IsWhiteSpace(c);

        private string StartTag(int elementStart)
        {
            int end = html.IndexOf('>', elementStart);
            return html.Substring(elementStart, end - elementStart + 1);
        }

        private int Clamp(int offset) => Math.Max(0, Math.Min(offset, html.Length));

        /// <summary>An offset inside a tag moves to the tag's end.</summary>
        private int OutOfTag(int offset)
        {
            int lastOpen = html.LastIndexOf('<', Math.Max(0, offset - 1));
            if (offset == 0 || lastOpen < 0)
                return offset;
            int lastClose = html.LastIndexOf('>', offset - 1);
            if (lastOpen > lastClose)
            {
                int close = html.IndexOf('>', lastOpen);
                return close < 0 ? html.Length : close + 1;
            }
            return offset;
        }

        private void PushUndo()
        {
            undo.Push((html, SelectionStart, SelectionLength));
            redo.Clear();
        }

        private void Step(Stack<(string Html, int Start, int Length)> from, Stack<(string Html, int Start, int Length)> to)
        {
            if (from.Count == 0)
                return;
            to.Push((html, SelectionStart, SelectionLength));
            var state = from.Pop();
            html = state.Html;
            SelectionStart = state.Start;
            SelectionLength = state.Length;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
