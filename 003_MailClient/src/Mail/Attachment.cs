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
            FileName = fileName;
            this.content = content;
        }

        public string FileName { get; }

        public Stream ContentStream => new MemoryStream(content, false);

        string IAttachment.Filename => FileName;
    }
}
