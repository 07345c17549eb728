using System;
using System.Net;
using System.Text.RegularExpressions;

namespace MailClient.HtmlConversion
{
    public static class HtmlConversion
    {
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
    }
}
