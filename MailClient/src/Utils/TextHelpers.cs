/*
 * Turns clipboard data into HTML for pasting, and images into data: URIs.
 * GetFilteredHtmlFromDataObject takes one of two paths: escaped plain text, or the HTML path. On
 * the HTML path, GetFragment cuts out the copied fragment and narrows the document to its HTML
 * part. Style sheets are then collected from that document, and Filter strips unwanted markup from
 * the fragment.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MailClient.Utils
{
    public static class TextHelpers
    {
        /// <summary>Appends the image as a data: URI in the format ("data:image/png;base64,...").</summary>
        public static void AppendDataURIImage(StringBuilder builder, System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                image.Save(stream, format);
                // The MIME type comes from the encoder whose FormatID matches the format; a format
                // with no encoder falls back to image/png.
                string mimeType = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().FirstOrDefault(codec => codec.FormatID == format.Guid)?.MimeType ?? "image/png";
                // GetBuffer can be longer than the written data, so stream.Length bounds the
                // encoded bytes.
                builder.Append("data:").Append(mimeType).Append(";base64,").Append(Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length));
            }
        }

        /// <summary>
        /// The HTML to paste from clipboard data: the fragment of its HTML (the CF_HTML
        /// StartFragment/EndFragment part, or the body) without scripts, meta data, comments and
        /// event attributes; its plain text (escaped, lines joined by &lt;br&gt;) when it holds no
        /// HTML or when pasted into preformatted text (context "pre"). extraContent gets the
        /// style sheets of the copied document that the document pasted into (styles) lacks.
        /// </summary>
        public static string GetFilteredHtmlFromDataObject(IDataObject dataObject, string context, string styles, out string extraContent)
        {
            extraContent = string.Empty;
            string html = dataObject.GetDataPresent(DataFormats.Html) ? dataObject.GetData(DataFormats.Html) as string : null;
            // With "pre" the plain text is used even when HTML is present.
            if (string.IsNullOrEmpty(html) || string.Equals(context, "pre", StringComparison.OrdinalIgnoreCase))
            {
                string text = dataObject.GetData(DataFormats.UnicodeText) as string ?? dataObject.GetData(DataFormats.Text) as string ?? string.Empty;
                // CRLF becomes LF first, so each Windows line break yields one <br>; each line is
                // escaped on its own.
                return string.Join("<br>", text.Replace("\r\n", "\n").Split('\n').Select(HtmlConversion.HtmlConversion.HtmlEscape));
            }

            string document = html;
            // document starts as the whole clipboard string; GetFragment may replace it with the
            // part from StartHTML on, leaving out the header lines.
            string fragment = GetFragment(html, ref document);
            // Comment markers around the CSS are removed, and sheets already found as a substring
            // of styles are skipped; a null styles keeps every sheet.
            var sheets = Regex.Matches(document, @"<style\b[^>]*>(.*?)</style\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                .Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, @"<!--|-->", string.Empty).Trim())
                .Where(css => css.Length > 0 && (styles == null || !styles.Contains(css)));
            // Empty when the document has no new sheets.
            extraContent = string.Join(Environment.NewLine, sheets);
            return Filter(fragment);
        }

        private static string GetFragment(string html, ref string document)
        {
            Match start = Regex.Match(html, @"StartFragment:(\d+)");
            Match end = Regex.Match(html, @"EndFragment:(\d+)");
            Match startHtml = Regex.Match(html, @"StartHTML:(\d+)");
            if (start.Success && end.Success)
            {
                // The offsets count bytes of the UTF-8 data.
                byte[] bytes = Encoding.UTF8.GetBytes(html);
                int from = int.Parse(start.Groups[1].Value);
                int to = int.Parse(end.Groups[1].Value);
                if (startHtml.Success && int.TryParse(startHtml.Groups[1].Value, out int htmlStart) && htmlStart >= 0 && htmlStart < bytes.Length)
                    document = Encoding.UTF8.GetString(bytes, htmlStart, bytes.Length - htmlStart);
                // Example: from 140 and to 300 in 400 bytes decode 160 bytes. Offsets out of range
                // fall through to the comment markers.
                if (from >= 0 && to <= bytes.Length && from <= to)
                    return Encoding.UTF8.GetString(bytes, from, to - from);
            }
            // The greedy match runs from the first start marker to the last end marker.
            Match marked = Regex.Match(html, @"<!--StartFragment-->(.*)<!--EndFragment-->", RegexOptions.Singleline);
            if (marked.Success)
                return marked.Groups[1].Value;
            Match body = Regex.Match(html, @"<body\b[^>]*>(.*)</body\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // With neither offsets, markers nor body, the whole string is the fragment.
            return body.Success ? body.Groups[1].Value : html;
        }

        private static string Filter(string html)
        {
            // The backreference makes each element end at its own closing tag, so its content goes
            // too.
            html = Regex.Replace(html, @"<(script|style|title|head)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"<!--.*?-->", string.Empty, RegexOptions.Singleline);
            // These are void tags: only the tag itself is removed.
            html = Regex.Replace(html, @"<(meta|link|base)\b[^>]*>", string.Empty, RegexOptions.IgnoreCase);
            // Office o:p tags are removed, and their content stays.
            html = Regex.Replace(html, @"</?o:p\s*>", string.Empty, RegexOptions.IgnoreCase);
            // Removes event attributes whose value is in double quotes, single quotes or unquoted,
            // such as ` onclick="x()"`.
            html = Regex.Replace(html, @"\s+on[a-z]+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", string.Empty, RegexOptions.IgnoreCase);
            return html.Trim();
        }
    }
}
