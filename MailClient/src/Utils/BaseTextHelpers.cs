using System;
using System.Globalization;
using System.Text.RegularExpressions;
using MailClient.Settings;

namespace MailClient.Utils
{
    public static class BaseTextHelpers
    {
        private static readonly Regex replyPrefix = new Regex(@"^\s*(re|aw|sv|odp)\s*(\[\d+\])?\s*:", RegexOptions.IgnoreCase);
        private static readonly Regex forwardPrefix = new Regex(@"^\s*(fwd?|wg|tr|vs|pd)\s*:", RegexOptions.IgnoreCase);
        private static readonly Regex linkPattern = new Regex(@"(?<![""'=/\w])((?:https?://|ftp://|www\.)[^\s<>""']+[^\s<>""'.,;:!?)\]])", RegexOptions.IgnoreCase);
        private static readonly Regex tagOrText = new Regex(@"(<[^>]*>)|([^<]+)");

        /// <summary>A size in bytes as people read it ("12 KB", "3.4 MB"); with exact, the bytes after it ("12 KB (12,345 bytes)").</summary>
        public static string SizeToString(long size, bool exact)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            int unit = 0;
            for (; value >= 1024 && unit < units.Length - 1; unit++)
                value /= 1024;
            string text = (unit == 0 ? value.ToString("0", CultureInfo.CurrentCulture) : value.ToString(value < 10 ? "0.#" : "0", CultureInfo.CurrentCulture)) + " " + units[unit];
            return exact && unit > 0 ? text + " (" + size.ToString("N0", CultureInfo.CurrentCulture) + " B)" : text;
        }

        /// <summary>The subject of a reply: "Re: " (or "RE: " as the setting says) before it, unless it is a reply's subject already.</summary>
        public static string GenerateReplySubject(string subject, SubjectRepliesStyleOptions style)
        {
            subject = subject ?? string.Empty;
            if (replyPrefix.IsMatch(subject))
                return subject;
            return (style == SubjectRepliesStyleOptions.RE ? "RE: " : "Re: ") + subject;
        }

        /// <summary>The subject of a forward: "Fwd: " (or "FW: " as the setting says) before it, unless it is a forward's subject already.</summary>
        public static string GenerateForwardSubject(string subject, SubjectForwardsStyleOptions style)
        {
            subject = subject ?? string.Empty;
            if (forwardPrefix.IsMatch(subject))
                return subject;
            return (style == SubjectForwardsStyleOptions.FW ? "FW: " : "Fwd: ") + subject;
        }

        /// <summary>The HTML with the web addresses written as plain text (outside links) made into links.</summary>
        public static string DetectAndReplaceLinks(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            int anchorDepth = 0;
            return tagOrText.Replace(html, match =>
            {
                if (match.Groups[1].Success)
                {
                    string tag = match.Value;
                    if (Regex.IsMatch(tag, @"^<a[\s>]", RegexOptions.IgnoreCase))
                        anchorDepth++;
                    else if (Regex.IsMatch(tag, @"^</a\s*>", RegexOptions.IgnoreCase))
                        anchorDepth = Math.Max(0, anchorDepth - 1);
                    return tag;
                }
                if (anchorDepth > 0)
                    return match.Value;
                return linkPattern.Replace(match.Value, link =>
                {
                    string url = link.Value;
                    string href = url.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + url : url;
                    return "<a href=\"" + href.Replace("\"", "&quot;") + "\">" + url + "</a>";
                });
            });
        }

        /// <summary>
        /// Whether a click on the link must be confirmed first: anything but a web (http, https)
        /// or mail (mailto) address, such as a file: link, can harm. The link to warn about is
        /// put in warningUrl.
        /// </summary>
        public static bool ShouldShowAntiphishingLinkWarning(string linkUrl, string messageId, ref string warningUrl)
        {
            if (Uri.TryCreate(linkUrl, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto))
                return false;
            if (string.IsNullOrEmpty(linkUrl) || linkUrl.StartsWith("#"))
                return false;
            warningUrl = linkUrl;
            return true;
        }
    }
}
