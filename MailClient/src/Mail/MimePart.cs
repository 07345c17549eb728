/*
 * Models a message part either built to compose a message or read from a MimeKit entity, and
 * converts it back with ToMimeEntity. The public constructors hold their content as bytes.
 * FromMimeEntity keeps a MimeKit leaf as source, so its content is decoded only when
 * GetContentStream asks for it, and it rebuilds multiparts as a subpart tree. ToMimeEntity walks
 * that tree recursively and copies the header values back into new MimeKit entities. FromMimeKit
 * and ToMimeKit map transfer encodings between the two enums in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using MimeKit.IO;

namespace MailClient.Mail
{
    /// <summary>
    /// One part of a message: a leaf with its content (decoded), or a multipart holding its
    /// subparts. Parts are built to compose a message, or read from a message MimeKit parsed.
    /// </summary>
    public class MimePart
    {
        /// <summary>
        /// Holds the content of parts built from bytes or a stream, and the serialized message of a
        /// message part read from MimeKit; it is null for a MimeKit leaf or multipart.
        /// </summary>
        private readonly byte[] contentBytes;
        /// <summary>
        /// The MimeKit leaf the part was read from; null for composed parts, multiparts and message
        /// parts.
        /// </summary>
        private readonly MimeKit.MimePart source;

        public MimePart(byte[] content)
        {
            // A null array becomes empty, so GetContentStream and Size never meet null content for
            // a composed part.
            contentBytes = content ?? Array.Empty<byte>();
        }

        /// <summary>A part of the stream's whole content (read from its start when it can seek), copied now.</summary>
        public MimePart(Stream content)
        {
            // The whole stream is copied at once, so the part no longer depends on the caller's
            // stream. A null stream gives empty content, and a stream that cannot seek is read
            // from its current position.
            using (var copy = new MemoryStream())
            {
                if (content != null)
                {
                    if (content.CanSeek)
                        content.Position = 0;
                    content.CopyTo(copy);
                }
                contentBytes = copy.ToArray();
            }
        }

        private MimePart(MimeEntity entity)
        {
            source = entity as MimeKit.MimePart;
            // The type is lowercased, so "Multipart/Mixed" still passes IsMultipart. Parameters
            // such as the boundary are not part of MimeType.
            MediaType = entity.ContentType.MimeType.ToLowerInvariant();
            CharSet = entity.ContentType.Charset;
            Name = entity.ContentType.Name;
            ContentId = entity.ContentId;
            if (entity.ContentDisposition != null)
                ContentDisposition = new ContentDisposition(entity.ContentDisposition.Disposition) { FileName = entity.ContentDisposition.FileName };
            if (source != null)
                ContentTransferEncoding = FromMimeKit(source.ContentTransferEncoding);
            // FromMimeEntity recurses, so the whole subtree is read along with its root.
            if (entity is Multipart multipart)
                Subparts.AddRange(multipart.Select(FromMimeEntity));
            else if (entity is MessagePart messagePart && messagePart.Message != null)
            {
                // An attached message without a file name is named by its subject.
                if (string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(ContentDisposition?.FileName))
                    Name = Utils.PathUtils.CreateValidFilename((string.IsNullOrWhiteSpace(messagePart.Message.Subject) ? "message" : messagePart.Message.Subject) + ".eml");
                // The content of an attached message is its full serialized form, so
                // GetContentStream yields .eml bytes and ToMimeEntity can load them back.
                using (var stream = new MemoryStream())
                {
                    messagePart.Message.WriteTo(stream);
                    contentBytes = stream.ToArray();
                }
            }
        }

        /// <summary>Type and subtype ("text/html", "multipart/mixed").</summary>
        public string MediaType { get; set; } = "application/octet-stream";

        public string CharSet { get; set; }

        /// <summary>The name parameter of the Content-Type.</summary>
        public string Name { get; set; }

        public ContentTransferEncoding ContentTransferEncoding { get; set; } = ContentTransferEncoding.None;

        public string ContentId { get; set; }

        public ContentDisposition ContentDisposition { get; set; }

        /// <summary>The parts of a multipart.</summary>
        public List<MimePart> Subparts { get; } = new List<MimePart>();

        public ContentType ContentType => new ContentType(MediaType, CharSet, Name);

        /// <summary>
        /// A null type is not multipart.
        /// </summary>
        public bool IsMultipart => MediaType != null && MediaType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase);

        /// <summary>The file name: of the disposition, else the type's name.</summary>
        public string FileName => ContentDisposition?.FileName ?? Name;

        /// <summary>The content, decoded; for the caller to dispose.</summary>
        public Stream GetContentStream()
        {
            // A part read from MimeKit is decoded again on each call, with its transfer encoding
            // undone, and rewound to position 0.
            if (source?.Content != null)
            {
                var decoded = new MemoryBlockStream();
                source.Content.DecodeTo(decoded);
                decoded.Position = 0;
                return decoded;
            }
            // Otherwise the held bytes are returned as a read-only stream. A part with neither
            // source nor bytes, such as a multipart read from MimeKit, gives Stream.Null.
            if (contentBytes != null)
                return new MemoryStream(contentBytes, false);
            return Stream.Null;
        }

        /// <summary>The size of the decoded content in bytes.</summary>
        public long Size
        {
            get
            {
                // Held bytes are counted directly; otherwise the whole content is decoded only to
                // measure its length.
                if (contentBytes != null)
                    return contentBytes.Length;
                using (var stream = GetContentStream())
                    return stream.Length;
            }
        }

        /// <summary>Every leaf part below this one (itself for a leaf).</summary>
        public IEnumerable<MimePart> Leaves => IsMultipart ? Subparts.SelectMany(p => p.Leaves) : new[] { this };

        public static MimePart FromMimeEntity(MimeEntity entity) => new MimePart(entity);

        /// <summary>The part as MimeKit writes it.</summary>
        public MimeEntity ToMimeEntity()
        {
            // Parsing keeps any parameters written into MediaType so they can be copied at the
            // loop below; a null type falls back to application/octet-stream.
            var type = MimeKit.ContentType.Parse(MediaType ?? "application/octet-stream");
            if (IsMultipart)
            {
                // The subparts are converted recursively and added in their order.
                var multipart = new Multipart(type.MediaSubtype);
                foreach (MimePart subpart in Subparts)
                    multipart.Add(subpart.ToMimeEntity());
                return multipart;
            }
            // An attached message is rebuilt by parsing its stored bytes back into a MimeMessage.
            if (type.IsMimeType("message", "rfc822"))
            {
                using (var stream = GetContentStream())
                    return new MessagePart { Message = MimeMessage.Load(stream) };
            }
            MimeKit.MimePart part = type.MediaType.Equals("text", StringComparison.OrdinalIgnoreCase) ? new TextPart(type.MediaSubtype) : new MimeKit.MimePart(type);
            // Parameters from the parsed type are copied first, so CharSet and Name, when set,
            // overwrite parameters of the same name.
            foreach (var parameter in type.Parameters)
                part.ContentType.Parameters[parameter.Name] = parameter.Value;
            if (!string.IsNullOrEmpty(CharSet))
                part.ContentType.Charset = CharSet;
            if (!string.IsNullOrEmpty(Name))
                part.ContentType.Name = Name;
            // The content goes into its own MemoryStream, because the stream from GetContentStream
            // is disposed when the using block ends while MimeContent keeps reading the copy.
            var content = new MemoryStream();
            using (var stream = GetContentStream())
                stream.CopyTo(content);
            content.Position = 0;
            part.Content = new MimeContent(content);
            // With None, the part keeps the encoding MimeKit gave it.
            if (ContentTransferEncoding != ContentTransferEncoding.None)
                part.ContentTransferEncoding = ToMimeKit(ContentTransferEncoding);
            if (!string.IsNullOrEmpty(ContentId))
                part.ContentId = ContentId;
            if (ContentDisposition != null)
                part.ContentDisposition = new MimeKit.ContentDisposition(ContentDisposition.Disposition) { FileName = ContentDisposition.FileName };
            return part;
        }

        /// <summary>
        /// Any MimeKit encoding outside these five, such as Default, maps to None.
        /// </summary>
        private static ContentTransferEncoding FromMimeKit(ContentEncoding encoding)
        {
            switch (encoding)
            {
                case ContentEncoding.SevenBit: return ContentTransferEncoding.SevenBit;
                case ContentEncoding.EightBit: return ContentTransferEncoding.EightBit;
                case ContentEncoding.Binary: return ContentTransferEncoding.Binary;
                case ContentEncoding.QuotedPrintable: return ContentTransferEncoding.QuotedPrintable;
                case ContentEncoding.Base64: return ContentTransferEncoding.Base64;
                default: return ContentTransferEncoding.None;
            }
        }

        /// <summary>
        /// None and any other value map to MimeKit's Default.
        /// </summary>
        private static ContentEncoding ToMimeKit(ContentTransferEncoding encoding)
        {
            switch (encoding)
            {
                case ContentTransferEncoding.SevenBit: return ContentEncoding.SevenBit;
                case ContentTransferEncoding.EightBit: return ContentEncoding.EightBit;
                case ContentTransferEncoding.Binary: return ContentEncoding.Binary;
                case ContentTransferEncoding.QuotedPrintable: return ContentEncoding.QuotedPrintable;
                case ContentTransferEncoding.Base64: return ContentEncoding.Base64;
                default: return ContentEncoding.Default;
            }
        }
    }
}
