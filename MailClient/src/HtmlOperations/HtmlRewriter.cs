/*
 * Passes every start tag of an HTML string through a chain of handlers and leaves text, end tags
 * and comments as they were. Each tag is parsed into a lower-cased name and decoded attributes;
 * handlers run in order, and any of them may mark the tag removed, which drops it and ends the
 * chain. An unchanged tag keeps its original text, while a changed one is written anew. Call
 * Rewrite, then GetRewrittenHtml; before any Rewrite, that returns the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace MailClient.HtmlOperations
{
    /// <summary>Rewrites HTML: each start tag goes through the handlers, which may change its attributes or remove it; the rest is kept as it is.</summary>
    public class HtmlRewriter : IDisposable
    {
        /// <summary>
        /// Captures the tag name, the raw attribute text and the slash of a self-closing tag;
        /// values may be double-quoted, single-quoted or bare.
        /// </summary>
        private static readonly Regex startTag = new Regex(@"<([a-zA-Z][a-zA-Z0-9:-]*)((?:\s+[^\s""'>/=]+(?:\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]+))?)*)\s*(/?)>", RegexOptions.Compiled);
        private static readonly Regex attribute = new Regex(@"([^\s""'>/=]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", RegexOptions.Compiled);

        private readonly string html;
        private string rewritten;

        public HtmlRewriter(string html)
        {
            this.html = html ?? string.Empty;
            rewritten = this.html;
        }

        /// <summary>
        /// Each call starts again from the original input, not from the last result, so two calls
        /// don't stack.
        /// </summary>
        public void Rewrite(params IHtmlRewriterHandler[] handlers)
        {
            rewritten = startTag.Replace(html, match =>
            {
                var attributes = attribute.Matches(match.Groups[2].Value).Cast<Match>()
                    .Select(a => new KeyValuePair<string, string>(a.Groups[1].Value, WebUtility.HtmlDecode(a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Success ? a.Groups[3].Value : a.Groups[4].Value)));
                var tag = new HtmlTag(match.Groups[1].Value.ToLowerInvariant(), attributes);
                foreach (IHtmlRewriterHandler handler in handlers)
                {
                    handler.HandleTag(tag);
                    if (tag.Remove)
                        return string.Empty;
                }
                if (!tag.Changed)
                    return match.Value;
                // A rebuilt tag keeps the name's original case but writes every attribute
                // double-quoted and encoded again, so a='x' comes back as a="x".
                var builder = new StringBuilder("<").Append(match.Groups[1].Value);
                foreach (var pair in tag.Attributes)
                    builder.Append(' ').Append(pair.Key).Append("=\"").Append(WebUtility.HtmlEncode(pair.Value)).Append('"');
                // The original slash is kept, so <br/> stays self-closing.
                return builder.Append(match.Groups[3].Value).Append('>').ToString();
            });
        }

        /// <summary>The HTML as the last Rewrite left it.</summary>
        public string GetRewrittenHtml() => rewritten;

        public void Dispose()
        {
        }
    }
}
