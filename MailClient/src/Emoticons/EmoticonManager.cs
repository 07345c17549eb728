using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using EmoticonList = MailClient.UI.Controls.Emoticons.Emoticons;

namespace MailClient.Emoticons
{
    /// <summary>Turns the emoticons written as text in a message (":-)") into the emoji they stand for.</summary>
    public class EmoticonManager
    {
        private static readonly Regex textPattern = new Regex(@"(?<=^|>)[^<]+", RegexOptions.Compiled);
        private readonly Regex emoticonPattern;

        public EmoticonManager()
        {
            // Every text of every emoticon, as it is written in HTML, longest first; only where it stands alone.
            var texts = EmoticonList.All.SelectMany(e => e.StringRepresentations).Select(HttpUtility.HtmlEncode).OrderByDescending(t => t.Length).Select(Regex.Escape);
            emoticonPattern = new Regex(@"(?<=^|[\s>;])(" + string.Join("|", texts) + @")(?=$|[\s<&.,!?])", RegexOptions.Compiled);
        }

        /// <summary>As the float form, with the window's scale factor (its height).</summary>
        public string ReplaceEmoticonsInHtmlFragment(string html, System.Drawing.SizeF scaleFactor)
        {
            return ReplaceEmoticonsInHtmlFragment(html, scaleFactor.Height);
        }

        /// <summary>
        /// The HTML fragment with the emoticons of its text (not of its tags) as emoji. The emoji are
        /// text, drawn at the fragment's own font size, so the window's scale factor needs no change to them.
        /// </summary>
        public string ReplaceEmoticonsInHtmlFragment(string html, float scaleFactor)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            return textPattern.Replace(html, text => emoticonPattern.Replace(text.Value, m =>
            {
                string written = HttpUtility.HtmlDecode(m.Value);
                var emoticon = EmoticonList.All.First(e => e.StringRepresentations.Contains(written));
                return emoticon.Emoji;
            }));
        }
    }
}
