using System.IO;

namespace MailClient.Attachments
{
    /// <summary>An attachment made by the program: its content is copied when it is made.</summary>
    public class AttachmentComposer : IAttachment
    {
        private readonly byte[] content;

        public AttachmentComposer(AttachmentType attachmentType, string fileName, string contentType = null, Stream contentStream = null, string contentId = null, string referenceUri = null)
        {
            AttachmentType = attachmentType;
            Filename = fileName;
            ContentType = contentType;
            ContentId = contentId;
            ReferenceUri = referenceUri;
            using (var copy = new MemoryStream())
            {
                contentStream?.CopyTo(copy);
                content = copy.ToArray();
            }
        }

        public string Filename { get; }

        public Stream ContentStream => new MemoryStream(content, false);

        public AttachmentType AttachmentType { get; }

        public string ReferenceUri { get; }

        public long Size => content.Length;

        public string ContentType { get; }

        public string ContentId { get; }

        /// <summary>The item it was put in; null until it is put in one.</summary>
        public IAttachmentsItem ParentItem { get; set; }
    }
}
