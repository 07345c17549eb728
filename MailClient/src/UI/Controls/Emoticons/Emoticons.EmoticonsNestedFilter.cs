using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailClient.HtmlOperations;

namespace MailClient.UI.Controls.Emoticons
{
    public static partial class Emoticons
    {
        /// <summary>
        /// The filter of the emoticons written as text in a message (":-)", standing alone): each
        /// becomes its emoji, titled with the text it was written as.
        /// </summary>
        public class EmoticonsNestedFilter : NestedFilter
        {
            private static readonly Regex emoticonPattern = new Regex(
                @"(?<=^|\s)(" + string.Join("|", All.SelectMany(e => e.StringRepresentations).OrderByDescending(t => t.Length).Select(Regex.Escape)) + @")(?=$|[\s.,!?])",
                RegexOptions.Compiled);

            /// <param name="owner">The control the HTML is shown in. The emoji are text, drawn in its page's font, so nothing else of it is needed.</param>
            public EmoticonsNestedFilter(Control owner)
            {
            }

            public override IEnumerable<(int Index, int Length, string Html)> Find(string text)
            {
                foreach (Match m in emoticonPattern.Matches(text))
                {
                    var emoticon = All.First(e => e.StringRepresentations.Contains(m.Value));
                    yield return (m.Index, m.Length, $"<span class=\"emoticon\" title=\"{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(m.Value)}\">{emoticon.Emoji}</span>");
                }
            }
        }
    }
}
