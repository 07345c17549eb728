using System.IO;
using MailClient.Attachments;

namespace MailClient.Mail
{
    /// <summary>A file attached to a mail message (or to another item), with its content.</summary>
    public class Attachment : IAttachment
    {
        private readonly byte[] content;

        public Attachment(string fileName, byte[] content)
        {
            this.fileName = fileName;
            this.content = content;
        }

        protected Attachment()
        {
        }

        private readonly string fileName;

        /// <summary>The name to save it under.</summary>
        public virtual string FileName => fileName;

        /// <summary>The name as the message writes it (null without one).</summary>
        public virtual string RawFileName => FileName;

        /// <summary>The name shown to the user.</summary>
        public virtual string DisplayName => FileName;

        /// <summary>The content's size in bytes; -1 when not known.</summary>
        public virtual long Size => content?.Length ?? -1;

        public virtual string ContentType => Utils.Utils.MimeTypeFromFilename(FileName);

        public virtual string ContentId => null;

        public virtual Stream ContentStream => new MemoryStream(content ?? new byte[0], false);

        string IAttachment.Filename => FileName;

        AttachmentType IAttachment.AttachmentType => AttachmentType.File;

        string IAttachment.ReferenceUri => null;

        /// <summary>A message's attachment belongs to no event or task.</summary>
        IAttachmentsItem IAttachment.ParentItem => null;

        /// <summary>A whole message attached as a message/rfc822 part, named by its subject.</summary>
        public static Attachment Create(IMail mail)
        {
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                mail.MimeMessage.WriteTo(stream);
                bytes = stream.ToArray();
            }
            var part = new MimePart(bytes)
            {
                MediaType = "message/rfc822",
                Name = Utils.PathUtils.CreateValidFilename((string.IsNullOrWhiteSpace(mail.Envelope.Subject) ? "message" : mail.Envelope.Subject) + ".eml"),
                ContentDisposition = new ContentDisposition("attachment")
            };
            part.ContentDisposition.FileName = part.Name;
            return new MimePartAttachment(part);
        }
    }
}
