/*
 * Hands NestedFilter the pattern's matches in order and not overlapping, as Regex.Matches finds
 * them, each written as HTML by the given function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MailClient.HtmlOperations
{
    /// <summary>A NestedFilter taking the matches of a pattern, each written as HTML by a function.</summary>
    public class RegexNestedFilter : NestedFilter
    {
        private readonly Regex pattern;
        private readonly Func<Match, string> toHtml;

        public RegexNestedFilter(string pattern, Func<Match, string> toHtml)
        {
            this.pattern = new Regex(pattern, RegexOptions.CultureInvariant);
            this.toHtml = toHtml;
        }

        /// <summary>
        /// Empty matches are dropped; ToList runs the function for every match once, when Find is
        /// called.
        /// </summary>
        public override IEnumerable<(int Index, int Length, string Html)> Find(string text) =>
            pattern.Matches(text).Cast<Match>().Where(m => m.Length > 0).Select(m => (m.Index, m.Length, toHtml(m))).ToList();
    }
}
