using System.Collections.Generic;
using System.Text;

namespace MailClient.HtmlOperations
{
    /// <summary>
    /// Turns plain text into HTML through a chain of filters: each finds the parts it knows (links,
    /// addresses, emoticons...) and writes them as HTML; the text between them goes to the next filter,
    /// and what no filter takes is escaped.
    /// </summary>
    public abstract class NestedFilter
    {
        /// <summary>Web links (http, https, ftp) as links.</summary>
        public static readonly NestedFilter HtmlLinksNestedFilter = new RegexNestedFilter(@"\b(?:https?|ftp)://[^\s<>""']*[^\s<>""'.,;:!?)\]]",
            m => $"<a href=\"{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(m.Value)}\">{HtmlConversion.HtmlConversion.HtmlEscape(m.Value)}</a>");

        /// <summary>Mail addresses as mailto: links.</summary>
        public static readonly NestedFilter EmailsNestedFilter = new RegexNestedFilter(@"\b[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}\b",
            m => $"<a href=\"mailto:{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(m.Value)}\">{HtmlConversion.HtmlConversion.HtmlEscape(m.Value)}</a>");

        /// <summary>Line ends as line breaks.</summary>
        public static readonly NestedFilter LineEndingsNestedFilter = new RegexNestedFilter(@"\r\n|\r|\n", m => "<br>");

        /// <summary>The parts of the text the filter takes: where each starts, how long it is, and its HTML; in order, not overlapping.</summary>
        public abstract IEnumerable<(int Index, int Length, string Html)> Find(string text);

        /// <summary>The text as HTML through the filters, the first one first.</summary>
        public static string FilterToHtml(string text, params NestedFilter[] filters)
        {
            var html = new StringBuilder();
            Apply(text ?? string.Empty, filters, 0, html);
            return html.ToString();
        }

        private static void Apply(string text, NestedFilter[] filters, int index, StringBuilder html)
        {
            if (text.Length == 0)
                return;
            if (index == filters.Length)
            {
                html.Append(HtmlConversion.HtmlConversion.HtmlEscape(text));
                return;
            }
            int position = 0;
            foreach (var (start, length, part) in filters[index].Find(text))
            {
                Apply(text.Substring(position, start - position), filters, index + 1, html);
                html.Append(part);
                position = start + length;
            }
            Apply(text.Substring(position), filters, index + 1, html);
        }
    }
}
