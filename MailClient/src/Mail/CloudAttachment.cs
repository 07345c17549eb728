using System.IO;
using MailClient.Attachments;

namespace MailClient.Mail
{
    /// <summary>An attachment kept in a cloud storage: the message holds only its shared link.</summary>
    public class CloudAttachment : Attachment
    {
        private readonly string fileName;
        private readonly long size;

        public CloudAttachment(string fileName, long size, SharedLink sharedLink)
        {
            this.fileName = fileName;
            this.size = size;
            SharedLink = sharedLink;
        }

        public SharedLink SharedLink { get; }

        public override string FileName => fileName;

        public override long Size => size;

        /// <summary>The message holds no content of it; it is fetched through its link.</summary>
        public override Stream ContentStream => Stream.Null;
    }
}
