// Stands in for the HTML editor library's browser control: what the short-message (chat) composer
// asks of it — the suggestions of the word typed after ':', '@' or '#', the page's variables and
// functions the composer's script gives, its hidden inputs and its text (see HtmlEditorBrowser.cs).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
    public partial class HtmlEditorBrowser
    {
        private static readonly Regex inputPattern = new Regex(@"<input\b[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex attributePattern = new Regex(@"(?<name>[\w-]+)\s*=\s*(?:""(?<v>[^""]*)""|'(?<v>[^']*)'|(?<v>[^\s>]+))", RegexOptions.Compiled);

        /// <summary>The page's variables its scripts set (sendOnEnter...).</summary>
        private readonly Dictionary<string, object> pageVariables = new Dictionary<string, object>();

        /// <summary>The type of the word after a trigger character being typed, as the page last told it; null when none is.</summary>
        private SuggestionType? suggestionTyped;

        private bool askingPaste;

        /// <summary>'#' typed starts a channel's name (the Hash suggestions).</summary>
        public bool HashChannelsEnabled { get; set; }

        /// <summary>The format keys (Ctrl+B, Ctrl+I, Ctrl+U) format the selection.</summary>
        public bool ShortcutsFormattingEnabled { get; set; } = true;

        /// <summary>A paste takes the clipboard's formatting; off, only its text is pasted.</summary>
        public bool EnablePaste { get; set; } = true;

        /// <summary>The value of the page's hidden input of the id; null when the page has none.</summary>
        public string GetHiddenInputValue(string id)
        {
            foreach (Match input in inputPattern.Matches(Document.Html))
            {
                var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match attribute in attributePattern.Matches(input.Value))
                    attributes[attribute.Groups["name"].Value] = HttpUtility.HtmlDecode(attribute.Groups["v"].Value);
                if (attributes.TryGetValue("id", out string inputId) && inputId == id &&
                    attributes.TryGetValue("type", out string type) && type.Equals("hidden", StringComparison.OrdinalIgnoreCase))
                {
                    return attributes.TryGetValue("value", out string value) ? value : string.Empty;
                }
            }
            return null;
        }

        /// <summary>
        /// The body's HTML. With Default, a body with no text and no image (only white space and line
        /// breaks) gives ""; ReturnAllText gives it as it is, "" only for a body with nothing in it.
        /// </summary>
        public void GetCleanedInnerHtml(Action<string> callback, CefWebBrowserEx.HtmlCleanType cleanType = CefWebBrowserEx.HtmlCleanType.Default)
        {
            string html = Document.Html;
            bool hasImage = html.IndexOf("<img", StringComparison.OrdinalIgnoreCase) >= 0;
            string text = HtmlDocumentEditor.ToText(html);
            bool empty = cleanType == CefWebBrowserEx.HtmlCleanType.ReturnAllText ? text.Length == 0 : text.Trim().Length == 0;
            callback(empty && !hasImage ? string.Empty : html);
        }

        /// <summary>Runs the script; the callback gets its value (true or false as such, else a string, or null) and the message EvaluateJavaScript gives.</summary>
        public new void EvaluateJavaScript(string script, Action<object, CefProcessMessage> callback)
        {
            object value = runPageScript(script);
            var message = CefProcessMessage.Create("EvaluateJavaScript");
            if (value is bool boolValue)
                message.Arguments.SetBool(0, boolValue);
            else if (value != null)
                message.Arguments.SetString(0, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            callback?.Invoke(value, message);
        }

        /// <summary>
        /// As the composer's page does when its content's height changes: composerHeightChanged with
        /// the height, in pixels (reaching the editor only where the page was given that function).
        /// </summary>
        private void tellContentHeight()
        {
            var message = CefProcessMessage.Create(FunctionCallbackMessage);
            message.Arguments.SetString(0, "composerHeightChanged");
            message.Arguments.SetInt(1, caretPosition(Document.Html.Length).Y);
            OnProcessMessageReceived(Browser?.GetMainFrame(), message);
        }

        /// <summary>The composer's page: Enter sends when its sendOnEnter says so and no suggestion list is open.</summary>
        private bool canSendOnEnterPress()
        {
            bool sendOnEnter = !pageVariables.TryGetValue("sendOnEnter", out object value) || !(value is bool on) || on;
            return sendOnEnter && suggestionTyped == null;
        }

        /// <summary>The trigger characters of the suggestions switched on, with their types.</summary>
        private IEnumerable<(char Trigger, SuggestionType Type)> enabledTriggers()
        {
            if (ColonEmojisEnabled)
                yield return (':', SuggestionType.Colon);
            if (AtMentionsEnabled)
                yield return ('@', SuggestionType.At);
            if (HashChannelsEnabled)
                yield return ('#', SuggestionType.Hash);
        }

        /// <summary>
        /// Tells, as the page does with the Suggestion message, the word typed right before the caret
        /// after a trigger character (that stands at the start or after a space), or that the typing
        /// has left the word told before.
        /// </summary>
        private void tellSuggestion()
        {
            int caret = Document.SelectionStart;
            string html = Document.Html;
            SuggestionType? found = null;
            string word = null;
            foreach (var (trigger, type) in enabledTriggers())
            {
                int start = caret > 0 ? html.LastIndexOf(trigger, caret - 1) : -1;
                if (start < 0 || html.Substring(start + 1, caret - start - 1).IndexOfAny(new[] { ' ', '<', '>', '\n', '&', ':', '@', '#' }) >= 0)
                    continue;
                char before = start > 0 ? html[start - 1] : ' ';
                if (!char.IsWhiteSpace(before) && before != '>' && before != ';')
                    continue;
                found = type;
                word = HttpUtility.HtmlDecode(html.Substring(start + 1, caret - start - 1));
                break;
            }
            if (found == null && suggestionTyped == null)
                return;
            var told = found ?? suggestionTyped.Value;
            suggestionTyped = found;
            var message = CefProcessMessage.Create(SuggestionMessage);
            message.Arguments.SetString(0, told.ToString());
            message.Arguments.SetString(1, word);
            message.Arguments.SetString(2, null);
            OnProcessMessageReceived(Browser?.GetMainFrame(), message);
        }
    }
}
