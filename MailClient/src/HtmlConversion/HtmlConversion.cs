using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MailClient.HtmlConversion
{
    public static class HtmlConversion
    {
        /// <summary>Finds the links in text: web addresses with their scheme (http, https, ftp) or starting with "www.".</summary>
        public static readonly Regex LinkDetectionRegularExpression = new Regex(@"\b(?:(?:https?|ftp)://|www\.)[^\s<>""']+[^\s<>""'.,;:!?)\]]", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The text of HTML without its tags (so links keep their text, not their targets), entities
        /// decoded; line breaks and block ends become new lines, or spaces when singleLine.
        /// </summary>
        public static string MakePlainTextWithoutLinks(string html, bool singleLine)
        {
            string lineBreak = singleLine ? " " : Environment.NewLine;
            string text = Regex.Replace(html ?? string.Empty, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|li|tr|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty));
            return Regex.Replace(text, @" *\n *", lineBreak);
        }

        /// <summary>
        /// The text of HTML as lines: head, scripts and styles left out, line breaks and block
        /// ends as new lines, entities decoded.
        /// </summary>
        public static string MakePlainTextFromHtml(string html)
        {
            string text = Regex.Replace(html ?? string.Empty, @"<(head|script|style)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<!--.*?-->", string.Empty, RegexOptions.Singleline);
            text = MakePlainTextWithoutLinks(text, false);
            return text.Trim('\r', '\n', ' ');
        }

        /// <summary>The text with the characters HTML gives a meaning (&lt; &gt; &amp; ") written as entities.</summary>
        public static string HtmlEscape(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }

        /// <summary>The text made safe inside a quoted attribute value.</summary>
        public static string HtmlAttributeValueEscape(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty).Replace("'", "&#39;");
        }

        /// <summary>The HTML reduced to its text, as an HTML fragment: escaped lines joined by &lt;br&gt;.</summary>
        public static string MakePlainHtmlFragment(string html)
        {
            string[] lines = MakePlainTextFromHtml(html).Replace("\r\n", "\n").Split('\n');
            var builder = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    builder.Append("<br>");
                builder.Append(HtmlEscape(lines[i]));
            }
            return builder.ToString();
        }

        /// <summary>The HTML reduced to its text (no formatting), as a whole document.</summary>
        public static string MakePlainHtml(string html)
        {
            return "<html><head></head><body>" + MakePlainHtmlFragment(html) + "</body></html>";
        }

        /// <summary>The HTML document read from the stream reduced to its text, as a whole document with these style sheets.</summary>
        public static string MakePlainHtml(Stream document, string[] css)
        {
            string html;
            using (var reader = new StreamReader(document, Encoding.UTF8, true, 4096, true))
                html = reader.ReadToEnd();
            var builder = new StringBuilder("<html><head>");
            foreach (string sheet in css ?? new string[0])
                builder.Append("<style type=\"text/css\">").Append(sheet).Append("</style>");
            builder.Append("</head><body>").Append(MakePlainHtmlFragment(html)).Append("</body></html>");
            return builder.ToString();
        }
    }
}
