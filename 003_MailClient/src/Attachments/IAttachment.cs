using System.IO;

namespace MailClient.Attachments
{
    /// <summary>A file attached to an item: its name and content.</summary>
    public interface IAttachment
    {
        string Filename { get; }

        /// <summary>A new stream of the content, for the caller to dispose.</summary>
        Stream ContentStream { get; }
    }
}
