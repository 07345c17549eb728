/*
 * Splits one message's MIME tree into a display body, its attachments and its linked resources,
 * and hands these out. Attachments, LinkedResources and GetBestDisplayInformation each call Split
 * first, which walks the tree once through Visit and caches the results in the fields. The same
 * walk also picks the first HTML and the first plain text leaf that are not attachments.
 * GetBestDisplayInformation decodes the chosen body with its charset and can replace cid:
 * references with the linked resources' bytes as data: URLs. Its result is always UTF-8 text,
 * while Stream writes the whole message out again on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>A message taken apart (through MimeKit) into its body, its attachments and its linked resources.</summary>
    public class MailView : IMailView
    {
        private readonly IMail mail;
        private readonly Encoding defaultEncoding;
        /// <summary>
        /// The first non-attachment text/html and text/plain leaves Visit meets; null before Split
        /// runs, or when the message has no such leaf.
        /// </summary>
        private MimeKit.MimePart htmlPart;
        private MimeKit.MimePart textPart;
        /// <summary>
        /// Null until Split runs. Split sets both lists together and uses attachments as its done
        /// flag.
        /// </summary>
        private List<Attachment> attachments;
        private List<Attachment> linkedResources;

        /// <param name="mail">The message.</param>
        /// <param name="defaultEncoding">The charset of text parts that name none (UTF-8 when null).</param>
        public MailView(IMail mail, Encoding defaultEncoding = null)
        {
            this.mail = mail;
            this.defaultEncoding = defaultEncoding ?? Encoding.UTF8;
        }

        public IMail Mail => mail;

        public IEnumerable<Attachment> Attachments
        {
            get
            {
                // Split must run before the list is read, because the list stays null until the
                // walk has filled it.
                Split();
                return attachments;
            }
        }

        public IEnumerable<Attachment> LinkedResources
        {
            get
            {
                Split();
                return linkedResources;
            }
        }

        public Stream Stream
        {
            get
            {
                // A new stream on every call, holding the whole message rewound to position 0 so a
                // reader starts at its first byte; the caller owns it.
                var stream = new MemoryStream();
                mail.MimeMessage.WriteTo(stream);
                stream.Position = 0;
                return stream;
            }
        }

        /// <summary>The HTML body, else the plain text one (an empty text for none). With includeInlines, the images the HTML names by cid: are put in it as data: URLs.</summary>
        public IDisplayInformation GetBestDisplayInformation(bool includeInlines)
        {
            Split();
            // HTML wins whenever both exist, so a text/plain then text/html alternative still
            // yields the HTML.
            MimeKit.MimePart part = htmlPart ?? textPart;
            if (part == null)
                return new DisplayInformation("text/plain; charset=utf-8", string.Empty);
            string text = GetText(part);
            // Only an HTML body gets inlines; a plain text body is returned just as decoded.
            if (part == htmlPart && includeInlines)
            {
                foreach (MimePartAttachment resource in linkedResources.OfType<MimePartAttachment>())
                {
                    // A resource without a Content-ID cannot be named by a cid: URL, so there is
                    // nothing to replace.
                    if (string.IsNullOrEmpty(resource.ContentId))
                        continue;
                    byte[] bytes;
                    using (var stream = new MemoryStream())
                    {
                        using (Stream content = resource.ContentStream)
                            content.CopyTo(stream);
                        bytes = stream.ToArray();
                    }
                    string dataUrl = "data:" + resource.ContentType + ";base64," + Convert.ToBase64String(bytes);
                    // Every "cid:" plus the id is replaced, in any letter case; Regex.Escape makes
                    // characters such as '.' in the id match literally. For id "img1@x",
                    // src="cid:img1@x" becomes src="data:" plus the resource's ContentType plus
                    // ";base64," and its bytes.
                    text = Regex.Replace(text, "cid:" + Regex.Escape(resource.ContentId), dataUrl, RegexOptions.IgnoreCase);
                }
            }
            // The charset is always utf-8, since the text is now a .NET string and
            // DisplayInformation encodes it as UTF-8.
            return new DisplayInformation(part.ContentType.MimeType.ToLowerInvariant() + "; charset=utf-8", text);
        }

        /// <summary>The text of a text part, decoded with its charset (or the default one).</summary>
        private string GetText(MimeKit.MimePart part)
        {
            using (var stream = new MemoryStream())
            {
                // DecodeTo undoes the transfer encoding, such as base64 or quoted-printable. With
                // no content the stream stays empty and the result is an empty string.
                part.Content?.DecodeTo(stream);
                // The part's own charset wins; otherwise the default encoding's WebName, such as
                // "utf-8", names the encoding used.
                return CharsetEncoding.GetEncoding(part.ContentType.Charset ?? defaultEncoding.WebName).GetString(stream.ToArray());
            }
        }

        private void Split()
        {
            // The walk runs once per view; later calls reuse the cached lists and body parts.
            if (attachments != null)
                return;
            attachments = new List<Attachment>();
            linkedResources = new List<Attachment>();
            // The root starts outside any multipart/related, and a null body leaves both lists
            // empty.
            Visit(mail.MimeMessage.Body, false);
        }

        private void Visit(MimeEntity entity, bool inRelated)
        {
            if (entity == null)
                return;
            if (entity is Multipart multipart)
            {
                // Once inside a multipart/related, every descendant counts as related, even
                // through nested multiparts.
                bool related = multipart.ContentType.IsMimeType("multipart", "related");
                foreach (MimeEntity child in multipart)
                    Visit(child, related || inRelated);
                return;
            }
            // Only an explicit "attachment" disposition counts; an inline or missing disposition
            // does not.
            bool isAttachment = entity.ContentDisposition?.IsAttachment == true;
            // Only the first HTML leaf becomes the body. A later non-attachment HTML leaf falls
            // through to the lists below.
            if (!isAttachment && entity is MimeKit.MimePart && entity.ContentType.IsMimeType("text", "html") && htmlPart == null)
            {
                htmlPart = (MimeKit.MimePart)entity;
                return;
            }
            if (!isAttachment && entity is MimeKit.MimePart && entity.ContentType.IsMimeType("text", "plain") && textPart == null)
            {
                textPart = (MimeKit.MimePart)entity;
                return;
            }
            // A message/external-body with access-type URL and an absolute URL parameter becomes a
            // cloud attachment that points at the link, not a MIME part.
            if (entity.ContentType.IsMimeType("message", "external-body")
                && string.Equals(entity.ContentType.Parameters["access-type"], "URL", StringComparison.OrdinalIgnoreCase)
                && Uri.TryCreate(entity.ContentType.Parameters["URL"], UriKind.Absolute, out Uri link))
            {
                // A missing or unparsable size leaves 0.
                long.TryParse(entity.ContentType.Parameters["size"], out long size);
                string name = entity.ContentType.Name ?? entity.ContentDisposition?.FileName ?? System.IO.Path.GetFileName(link.AbsolutePath);
                // A size of zero or less is passed as -1.
                attachments.Add(new ReceivedCloudAttachment(name, size > 0 ? size : -1, new SharedLink(link, null)));
                return;
            }
            var attachment = new MimePartAttachment(MimePart.FromMimeEntity(entity));
            // A leaf is a linked resource only if it is not an attachment, has a Content-ID, and
            // is either under multipart/related or has no disposition. An image with a Content-ID
            // in multipart/mixed with "inline" disposition goes to attachments; the same image
            // with no disposition is a linked resource.
            if (!isAttachment && !string.IsNullOrEmpty(entity.ContentId) && (inRelated || entity.ContentDisposition == null))
                linkedResources.Add(attachment);
            else
                attachments.Add(attachment);
        }

        /// <summary>
        /// ContentStream builds a new read-only stream from the UTF-8 bytes on every call, so the
        /// body can be read more than once.
        /// </summary>
        private class DisplayInformation : IDisplayInformation
        {
            private readonly string text;

            public DisplayInformation(string contentType, string text)
            {
                ContentType = contentType;
                this.text = text;
            }

            public string ContentType { get; }

            public Stream ContentStream => new MemoryStream(Encoding.UTF8.GetBytes(text), false);
        }
    }
}
