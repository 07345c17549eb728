using System.Text;
using System.Web;

namespace MailClient.HtmlOperations
{
    /// <summary>Values written into JavaScript code.</summary>
    public static class JsUtils
    {
        /// <summary>The text as the inside of a JavaScript string literal, &lt; &gt; &amp; ' " escaped too (safe in HTML); in double quotes with addDoubleQuotes.</summary>
        public static string JavaScriptStringEncode(string text, bool addDoubleQuotes = false)
        {
            return HttpUtility.JavaScriptStringEncode(text ?? string.Empty, addDoubleQuotes);
        }

        /// <summary>
        /// The text as the inside of a JavaScript string literal: backslashes (unless
        /// escapeBackslashes is false, for text whose backslashes are escapes already), quotes,
        /// line ends and other control characters escaped, the rest as it is; in double quotes
        /// with addDoubleQuotes.
        /// </summary>
        public static string JavaScriptStringEncodeNoXmlEmbed(this string text, bool addDoubleQuotes = false, bool escapeBackslashes = true)
        {
            var builder = new StringBuilder();
            if (addDoubleQuotes)
                builder.Append('"');
            foreach (char c in text ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': builder.Append(escapeBackslashes ? "\\\\" : "\\"); break;
                    case '\'': builder.Append("\\'"); break;
                    case '"': builder.Append("\\\""); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    case '\u2028': builder.Append("\\u2028"); break;
                    case '\u2029': builder.Append("\\u2029"); break;
                    default:
                        if (c < ' ')
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            builder.Append(c);
                        break;
                }
            }
            if (addDoubleQuotes)
                builder.Append('"');
            return builder.ToString();
        }

        /// <summary>The value as JavaScript: true or false.</summary>
        public static string ToJS(this bool value) => value ? "true" : "false";
    }
}
