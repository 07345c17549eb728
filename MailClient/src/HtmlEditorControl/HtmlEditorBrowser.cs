// Stands in for the HTML editor library's browser control (HtmlEditorBrowser). It derives from the
// program's own browser control, so it is built with the program; the rest of the library is
// stubs/HtmlEditorControl. The browser here runs no scripts: the document is kept by the control
// itself (Document), and the editor page's functions are carried out here (HtmlEditorBrowser.Page.cs).
using System;
using System.Web;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
    /// <summary>
    /// The browser of the HTML editor. Its page tells, with the Suggestion message, the word being
    /// typed after a trigger character (':' for emoji, '@' for a mention, '#' for a channel) and
    /// the word it would also take, or that the typing has left such a word; a suggestion picked
    /// is put in that word's place.
    /// </summary>
    public partial class HtmlEditorBrowser : CefWebBrowserEx
    {
        /// <summary>What starts a word that suggestions are offered for.</summary>
        public enum SuggestionType
        {
            /// <summary>':', an emoji's name.</summary>
            Colon,

            /// <summary>'@', a contact's name (a chat mention).</summary>
            At,

            /// <summary>'#', a channel's name.</summary>
            Hash
        }

        /// <summary>The page's message: the SuggestionType's name, the word typed (none when the typing has left it), and a second guess at it.</summary>
        public const string SuggestionMessage = "Suggestion";

        /// <summary>Raised with the type, the word typed (null when none is being typed) and the second guess (null for none).</summary>
        public event Action<SuggestionType, string, string> SuggestionTextChanged;

        protected override bool OnProcessMessageReceived(CefFrame frame, CefProcessMessage message)
        {
            if (message.Name != SuggestionMessage)
                return base.OnProcessMessageReceived(frame, message);
            using (var arguments = message.Arguments)
            {
                if (!Enum.TryParse(arguments.GetString(0), out SuggestionType type))
                    return false;
                string text = arguments.GetString(1), fallback = arguments.GetString(2);
                MailClient.Common.UI.Marshalling.SafeInvoke(this, () => SuggestionTextChanged?.Invoke(type, text, fallback));
            }
            return true;
        }

        /// <summary>Puts the HTML in place of the word being typed after the type's trigger character (and of that character).</summary>
        public void InsertSuggestion(SuggestionType type, string html)
        {
            ExecuteJavaScript($"if (typeof(replaceSuggestion) !== 'undefined') replaceSuggestion({HttpUtility.JavaScriptStringEncode(type.ToString(), true)}, {HttpUtility.JavaScriptStringEncode(html, true)});");
        }
    }
}
