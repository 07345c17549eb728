using System.IO;

namespace MailClient.Attachments
{
    /// <summary>A file attached to an item: its name and content.</summary>
    public interface IAttachment
    {
        string Filename { get; }

        /// <summary>A new stream of the content, for the caller to dispose.</summary>
        Stream ContentStream { get; }

        /// <summary>A file's content, or a link (<see cref="ReferenceUri"/>).</summary>
        AttachmentType AttachmentType { get; }

        /// <summary>Where a link points; null for a file.</summary>
        string ReferenceUri { get; }

        /// <summary>The content's size in bytes; -1 when not known.</summary>
        long Size { get; }

        /// <summary>The media type ("image/png"); null or empty when not known.</summary>
        string ContentType { get; }

        /// <summary>The Content-ID an HTML body refers to it by; null for none.</summary>
        string ContentId { get; }

        /// <summary>The item (event, task) that holds it; null for one that no stored item holds.</summary>
        IAttachmentsItem ParentItem { get; }
    }
}
