using System;
using System.Collections.Generic;

namespace MailClient.Printing
{
    /// <summary>
    /// Reads a page range text: page numbers and ranges parted by commas or semicolons, such as
    /// "1-3, 5, 8-" (8- runs to the last page). An empty text names every page.
    /// </summary>
    public class PageRangeParser
    {
        /// <exception cref="FormatException">A part is no page number (from 1) or range of them (first not over last).</exception>
        public PageRangeList Parse(string text)
        {
            var ranges = new List<PageRange>();
            foreach (string part in (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string item = part.Trim();
                if (item.Length == 0)
                    continue;
                int dash = item.IndexOf('-');
                if (dash < 0)
                {
                    int page = ParsePage(item);
                    ranges.Add(new PageRange(page, page));
                    continue;
                }
                int first = ParsePage(item.Substring(0, dash));
                string lastText = item.Substring(dash + 1).Trim();
                int? last = lastText.Length == 0 ? null : ParsePage(lastText);
                if (last < first)
                    throw new FormatException($"The range '{item}' ends before it starts.");
                ranges.Add(new PageRange(first, last));
            }
            return new PageRangeList(ranges);
        }

        private static int ParsePage(string text)
        {
            if (!int.TryParse(text.Trim(), System.Globalization.NumberStyles.None, null, out int page) || page < 1)
                throw new FormatException($"'{text}' is not a page number.");
            return page;
        }
    }
}
