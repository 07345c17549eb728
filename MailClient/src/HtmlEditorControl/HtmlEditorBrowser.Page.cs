// Stands in for the HTML editor library's browser control: the editor page's functions (the page's
// script, MailClient.UI.Controls.ControlHtmlEditor.js, names them), carried out here on the document
// because the browser runs no scripts (see HtmlEditorBrowser.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
    public partial class HtmlEditorBrowser
    {
        /// <summary>The page's line height and average character width, in pixels, for the positions it tells.</summary>
        private const int LineHeight = 16, CharWidth = 7;

        /// <summary>
        /// Matches one call only at the current position (\G): an optional `if (typeof(x) !==
        /// 'undefined')` guard, which is consumed but whose name is not checked, then the function
        /// name and its opening parenthesis. The arguments after it are read by readArguments.
        /// </summary>
        private static readonly Regex callPattern = new Regex(@"\G\s*(if\s*\(\s*typeof\s*\(\s*(?<guard>\w+)\s*\)\s*!==?\s*'undefined'\s*\)\s*)?(?<name>\w+)\s*\(", RegexOptions.Compiled);
        /// <summary>
        /// Matches a page variable assignment at the current position whose value is a boolean, a
        /// number or a single-quoted string, with optional var and semicolon. Any other statement
        /// does not match, so the loop tries it as a call instead.
        /// </summary>
        private static readonly Regex assignmentPattern = new Regex(@"\G\s*(var\s+)?(?<name>\w+)\s*=\s*(?<value>true|false|-?[0-9.]+|'(?:[^'\\]|\\.)*')\s*;?", RegexOptions.Compiled);
        /// <summary>
        /// Searched in the whole script, not at the parse position, so a placeholder set among
        /// other statements is still found.
        /// </summary>
        private static readonly Regex placeholderPattern = new Regex(@"document\.body\.setAttribute\('placeholder',\s*'(?<v>(?:[^'\\]|\\.)*)'\)", RegexOptions.Compiled);

        /// <summary>Raised when the browser has been made.</summary>
        public event EventHandler BrowserCreated;

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base runs first, so the handle exists before subscribers are told.
            base.OnHandleCreated(e);
            BrowserCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Runs the script: the editor page's functions it calls are carried out on the document.</summary>
        public new void ExecuteJavaScript(string script)
        {
            // The page functions are carried out on Document before the script also goes to the
            // browser; the value is not passed on.
            runPageScript(script);
            base.ExecuteJavaScript(script);
        }

        /// <summary>Runs the script in the frame (the editor has one).</summary>
        public void ExecuteJavaScript(string script, CefFrame frame)
        {
            // The frame is not used; the script is handled as for the main frame.
            ExecuteJavaScript(script);
        }

        /// <summary>Runs the script; the callback gets a message whose first argument is the script's value.</summary>
        public void EvaluateJavaScript(string script, Action<CefProcessMessage> callback)
        {
            // Null when no call ran or the last one gave nothing, and then argument 0 is left
            // unset.
            object value = runPageScript(script);
            var message = CefProcessMessage.Create("EvaluateJavaScript");
            // A list (from getSelectedNodeBounds) goes as a list; any other value goes as
            // invariant text, such as "21|32" from getSelectionCoords.
            if (value is CefListValue list)
                message.Arguments.SetList(0, list);
            else if (value != null)
                message.Arguments.SetString(0, Convert.ToString(value, CultureInfo.InvariantCulture));
            callback?.Invoke(message);
        }

        /// <summary>
        /// Sends the message to the page: ExecJS runs its first argument as a script. The callback gets
        /// the page's answer once it has been carried out.
        /// </summary>
        public void SendMessageToRenderProcess(CefProcessMessage message, Action<CefProcessMessage, CefFrame> callback)
        {
            object value = null;
            // Only ExecJS is acted on; any other name is answered with an empty message of the
            // same name.
            if (message.Name == "ExecJS")
            {
                string script = message.Arguments.GetString(0);
                value = runPageScript(script);
                // The base method is called, not this class's ExecuteJavaScript, so the page
                // functions are not carried out a second time.
                base.ExecuteJavaScript(script);
            }
            var answer = CefProcessMessage.Create(message.Name);
            if (value != null)
                answer.Arguments.SetString(0, Convert.ToString(value, CultureInfo.InvariantCulture));
            // The frame is null while no browser has been made.
            callback?.Invoke(answer, Browser?.GetMainFrame());
        }

        /// <summary>
        /// The word at the point, selected. The page keeps no layout here, so the point is the caret's
        /// place: the word at the caret.
        /// </summary>
        public void GetWordAt(Point point, bool select, bool trim, bool includePunctuation, Action<string> callback)
        {
            // The point is not used; the word and its start offset come from the caret. The
            // callback must not be null.
            string word = Document.GetWordAtCaret(out _, out int start);
            if (!includePunctuation)
            {
                // Cuts characters that are neither letters nor digits from both ends and moves
                // start past those cut at the front. For example, "(hello)," starting at 40
                // becomes "hello" at 41, and a word with no letter or digit becomes empty.
                int first = 0, last = word.Length;
                while (first < last && !char.IsLetterOrDigit(word[first]))
                    first++;
                while (last > first && !char.IsLetterOrDigit(word[last - 1]))
                    last--;
                start += first;
                word = word.Substring(first, last - first);
            }
            if (trim)
            {
                // Only leading whitespace moves start; trailing whitespace changes just the
                // length.
                int before = word.Length - word.TrimStart().Length;
                start += before;
                word = word.Trim();
            }
            if (select)
                Document.Select(start, word.Length);
            callback(word);
        }

        /// <summary>What the caret is on: an image, or a link (its URL).</summary>
        protected override CefContextMenuParams GetContextMenuParams(Point point)
        {
            var result = new CefContextMenuParams();
            // An image wins: when the caret is in both an image and a link, only MediaType is set.
            if (Document.FindEnclosingElement("img", out _, out _))
                result.MediaType = CefContextMenuMediaType.Image;
            else if (Document.FindEnclosingElement("a", out int start, out _))
                result.LinkUrl = Document.GetAttribute(start, "href");
            return result;
        }

        public void ZoomIn() => Zoom += 10;

        /// <summary>
        /// Zoom goes in steps of 10 and never below 10: 20 goes to 10, and 10 stays at 10.
        /// </summary>
        public void ZoomOut() => Zoom = Math.Max(10, Zoom - 10);

        public void ZoomOriginal() => Zoom = 100;

        /// <summary>Tells the editor, as the page does, through a function given with RegisterFunctionCallback.</summary>
        private void notifyEditor(string function)
        {
            // The function's name goes in argument 0, and the message is handed straight to
            // OnProcessMessageReceived as if it came from the main frame.
            var message = CefProcessMessage.Create(FunctionCallbackMessage);
            message.Arguments.SetString(0, function);
            OnProcessMessageReceived(Browser?.GetMainFrame(), message);
        }

        /// <summary>Carries out the page functions the script calls, in order; gives the last one's value.</summary>
        private object runPageScript(string script)
        {
            if (string.IsNullOrEmpty(script))
                return null;

            // Stored with its escapes undone, apart from the statement parsing below, which does
            // not read it.
            var placeholder = placeholderPattern.Match(script);
            if (placeholder.Success)
                BodyAttributes["placeholder"] = unescapeJs(placeholder.Groups["v"].Value);

            // Holds the last call's result; assignments leave it unchanged.
            object value = null;
            int pos = 0;
            while (pos < script.Length)
            {
                var assignment = assignmentPattern.Match(script, pos);
                if (assignment.Success)
                {
                    // A page variable set (sendOnEnter = true;).
                    var literal = new List<object>();
                    int start = 0;
                    // The ")" lets readArguments read the literal as a single argument: 'a\'b'
                    // gives a'b, -1.5 gives the double -1.5, and true gives the bool.
                    readArguments(assignment.Groups["value"].Value + ")", ref start, literal);
                    // The value is stored as a bool, a double or a string; a later assignment to
                    // the same name replaces it.
                    pageVariables[assignment.Groups["name"].Value] = literal.Count > 0 ? literal[0] : null;
                    pos = assignment.Index + assignment.Length;
                    continue;
                }
                var call = callPattern.Match(script, pos);
                // Parsing stops at the first statement that neither pattern reads, so later calls
                // are not run and the value so far is returned.
                if (!call.Success)
                    break;
                var arguments = new List<object>();
                pos = call.Index + call.Length;
                // An argument list that is never closed also stops the loop, and that call is not
                // made.
                if (!readArguments(script, ref pos, arguments))
                    break;
                // Skips the semicolons and whitespace between statements.
                while (pos < script.Length && (script[pos] == ';' || char.IsWhiteSpace(script[pos])))
                    pos++;
                value = callPageFunction(call.Groups["name"].Value, arguments);
            }
            return value;
        }

        private object callPageFunction(string name, List<object> arguments)
        {
            switch (name)
            {
                case "replaceWord":
                    // Missing or wrongly typed arguments become null or false; replaceWord('teh',
                    // 'the') has keepSelected false.
                    replaceWord(arguments.Count > 0 ? arguments[0] as string : null, arguments.Count > 1 ? arguments[1] as string : null, arguments.Count > 2 && arguments[2] is bool keep && keep);
                    return null;
                case "replaceSuggestion":
                    replaceSuggestion(arguments.Count > 0 ? arguments[0] as string : null, arguments.Count > 1 ? arguments[1] as string : null);
                    return null;
                case "setElementHtml":
                    setElementHtml(arguments.Count > 0 ? arguments[0] as string : null, arguments.Count > 1 ? arguments[1] as string : null);
                    return null;
                case "findNextPlaceholder":
                    findNextPlaceholder(arguments.Count > 0 && arguments[0] is bool backwards && backwards);
                    return null;
                case "getSelectionCoords":
                    // Gives "x|y" text: a caret three characters into the second line gives
                    // "21|32".
                    Point caret = caretPosition(Document.SelectionStart);
                    return caret.X + "|" + caret.Y;
                case "getSelectedNodeBounds":
                    return selectedImageBounds();
                case "canSendOnEnterPress":
                    return canSendOnEnterPress();
                case "insertNewMention":
                    SetSelectedText("@");
                    tellSuggestion();
                    return null;
                // An unknown function does nothing and gives null, which still replaces an earlier
                // call's value.
                default:
                    return null;
            }
        }

        /// <summary>The word (the selection, or the word at the caret) becomes the other word.</summary>
        private void replaceWord(string word, string replacement, bool keepSelected)
        {
            if (string.IsNullOrEmpty(word) || replacement == null)
                return;
            // The document holds HTML, so the word is searched in encoded form: "R&D" is found as
            // "R&amp;D".
            string encoded = HttpUtility.HtmlEncode(word);
            // When the selection is not already the word, it is looked for in the word at the
            // caret, then anywhere through SelectText; if neither finds it, nothing is replaced.
            if (Document.SelectedText != word)
            {
                string atCaret = Document.GetWordAtCaret(out _, out int wordStart);
                int index = atCaret.IndexOf(encoded, StringComparison.Ordinal);
                if (index >= 0)
                    Document.Select(wordStart + index, encoded.Length);
                else if (!Document.SelectText(word))
                    return;
            }
            // Taken before replacing so that the new text, in its encoded length, can be selected
            // again.
            int start = Document.SelectionStart;
            string html = HttpUtility.HtmlEncode(replacement);
            Document.ReplaceSelection(html);
            if (keepSelected)
                Document.Select(start, html.Length);
        }

        /// <summary>The word typed after the type's trigger character, and that character, become the HTML.</summary>
        private void replaceSuggestion(string type, string html)
        {
            // The type's name as SuggestionType.ToString gives it, as InsertSuggestion sends it,
            // picks the trigger; any other name does nothing.
            char trigger = type == SuggestionType.Colon.ToString() ? ':' : type == SuggestionType.At.ToString() ? '@' : type == SuggestionType.Hash.ToString() ? '#' : '\0';
            if (trigger == '\0' || html == null)
                return;
            int caret = Document.SelectionStart;
            // Searches back from just before the caret: in "hi @jo" with the caret at 6, the '@'
            // is found at 3 and "@jo" is replaced.
            int start = Document.Html.LastIndexOf(trigger, Math.Max(0, caret - 1));
            // The range from the trigger to the caret must hold no space, angle bracket or
            // newline, so a trigger in an earlier word or inside a tag is not used.
            if (start < 0 || Document.Html.Substring(start, caret - start).IndexOfAny(new[] { ' ', '<', '>', '\n' }) >= 0)
                return;
            Document.Select(start, caret - start);
            Document.ReplaceSelection(html);
            suggestionTyped = null;
        }

        /// <summary>
        /// The HTML becomes the content of the element of the id (a div added at the document's end
        /// when there is none); the caret keeps its place in the rest of the document.
        /// </summary>
        private void setElementHtml(string id, string html)
        {
            if (string.IsNullOrEmpty(id) || html == null)
                return;
            int caret = Document.SelectionStart;
            // The first opening tag whose id attribute is this id, quoted or not. Escaping keeps
            // the id's characters literal, and the character after it must end the value, so
            // "note" does not match id="notes".
            var start = Regex.Match(Document.Html, @"<(?<tag>\w+)[^>]*\sid=[""']?" + Regex.Escape(id) + @"[""'\s/>]", RegexOptions.IgnoreCase);
            if (!start.Success)
            {
                // With no such element, a div is added at the end, and the caret goes back to its
                // old offset, which is before that div.
                Document.ReplaceRange(Document.Html.Length, 0, "<div id=\"" + id + "\">" + html + "</div>");
                Document.Select(caret, 0);
                return;
            }
            int inner = Document.Html.IndexOf('>', start.Index) + 1;
            // Puts the caret inside the element so that FindEnclosingElement finds this element.
            Document.Select(inner, 0);
            Document.FindEnclosingElement(start.Groups["tag"].Value, out int elementStart, out int length);
            // The content ends at the last '<' in the element, where its closing tag starts.
            int innerLength = Document.Html.LastIndexOf('<', elementStart + length - 1) - inner;
            Document.ReplaceRange(inner, innerLength, html);
            // A caret before the content stays, one after it moves by the change in length, and
            // one inside goes to the content's start. For example, with inner 10, old length 5 and
            // new HTML of 8, a caret at 20 goes to 23.
            Document.Select(caret <= inner ? caret : caret >= inner + innerLength ? caret + html.Length - innerLength : inner, 0);
        }

        /// <summary>Selects the next (or previous) placeholder from the caret, going round the document.</summary>
        private void findNextPlaceholder(bool backwards)
        {
            // Only spans whose class is exactly "placeholder"; the lazy match ends each at its
            // first "</span>".
            var matches = Regex.Matches(Document.Html, @"<span class=""placeholder"">.*?</span>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (matches.Count == 0)
                return;
            Match found = null;
            if (backwards)
            {
                // Takes the last placeholder that ends at or before the selection's start; with
                // none, it wraps to the last one.
                for (int i = matches.Count - 1; i >= 0 && found == null; i--)
                    if (matches[i].Index + matches[i].Length <= Document.SelectionStart)
                        found = matches[i];
                found = found ?? matches[matches.Count - 1];
            }
            else
            {
                // Searches from the selection's end so that an already selected placeholder is
                // passed over; with none after it, it wraps to the first one.
                int from = Document.SelectionStart + Document.SelectionLength;
                foreach (Match m in matches)
                {
                    if (m.Index >= from)
                    {
                        found = m;
                        break;
                    }
                }
                found = found ?? matches[0];
            }
            Select(found.Index, found.Length);
        }

        /// <summary>Where the offset of the document is on the page: its line and column, in pixels.</summary>
        private Point caretPosition(int offset)
        {
            // The offset is capped at the HTML's length, and the HTML before it is turned into
            // text so that lines and columns count visible characters.
            string text = HtmlDocumentEditor.ToText(Document.Html.Substring(0, Math.Min(offset, Document.Html.Length)));
            int line = text.Split('\n').Length - 1;
            int column = text.Length - (text.LastIndexOf('\n') + 1);
            return new Point(column * CharWidth, line * LineHeight + LineHeight);
        }

        /// <summary>The selected image's place and size on the page (x, y, width, height); null when no image is selected.</summary>
        private CefListValue selectedImageBounds()
        {
            if (!Document.FindEnclosingElement("img", out int start, out _))
                return null;
            // A missing or non-numeric width or height gives 0.
            int.TryParse(Document.GetAttribute(start, "width"), out int width);
            int.TryParse(Document.GetAttribute(start, "height"), out int height);
            Point position = caretPosition(start);
            var list = new CefListValue();
            list.SetInt(0, position.X);
            // LineHeight is taken off again so that Y is the top of the image's line.
            list.SetInt(1, position.Y - LineHeight);
            list.SetInt(2, width);
            list.SetInt(3, height);
            return list;
        }

        /// <summary>
        /// Reads comma-separated literals up to the closing parenthesis and leaves pos after it. It
        /// returns false when the script ends first, keeping the arguments already read.
        /// </summary>
        private static bool readArguments(string script, ref int pos, List<object> arguments)
        {
            while (pos < script.Length)
            {
                char c = script[pos];
                if (c == ')')
                {
                    pos++;
                    return true;
                }
                if (c == ',' || char.IsWhiteSpace(c))
                {
                    pos++;
                    continue;
                }
                // In a quoted string, escape pairs are copied as they stand, so an escaped quote
                // does not end it; they are undone once at the end.
                if (c == '\'' || c == '"')
                {
                    var sb = new StringBuilder();
                    int i = pos + 1;
                    while (i < script.Length && script[i] != c)
                    {
                        if (script[i] == '\\' && i + 1 < script.Length)
                        {
                            sb.Append(script, i, 2);
                            i += 2;
                        }
                        else
                        {
                            sb.Append(script[i++]);
                        }
                    }
                    arguments.Add(unescapeJs(sb.ToString()));
                    // Past the closing quote; an unclosed string runs to the script's end.
                    pos = i + 1;
                    continue;
                }
                // A bare literal runs to the next comma or ')'.
                int end = pos;
                while (end < script.Length && script[end] != ',' && script[end] != ')')
                    end++;
                string literal = script.Substring(pos, end - pos).Trim();
                // true and false become bools, numbers become doubles (3 comes as 3.0), and
                // anything else, such as null or a name, becomes null.
                if (literal == "true" || literal == "false")
                    arguments.Add(literal == "true");
                else if (double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                    arguments.Add(number);
                else
                    arguments.Add(null);
                pos = end;
            }
            return false;
        }

        private static string unescapeJs(string s)
        {
            return Regex.Replace(s, @"\\(u(?<hex>[0-9a-fA-F]{4})|x(?<hex>[0-9a-fA-F]{2})|(?<c>.))", m =>
            {
                if (m.Groups["hex"].Success)
                    return ((char)int.Parse(m.Groups["hex"].Value, NumberStyles.HexNumber)).ToString();
                switch (m.Groups["c"].Value)
                {
                    case "n": return "\n";
                    case "r": return "\r";
                    case "t": return "\t";
                    default: return m.Groups["c"].Value;
                }
            }, RegexOptions.Singleline);
        }
    }
}
