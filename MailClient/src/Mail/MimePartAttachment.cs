using System.IO;

namespace MailClient.Mail
{
    /// <summary>An attachment that is a part of a message.</summary>
    public class MimePartAttachment : Attachment
    {
        public MimePartAttachment(MimePart mimePart)
        {
            MimePart = mimePart;
        }

        public MimePart MimePart { get; }

        public override string FileName => MimePart.FileName ?? DisplayName;

        public override string RawFileName => MimePart.FileName;

        public override string DisplayName => MimePart.FileName;

        public override long Size => MimePart.Size;

        public override string ContentType => MimePart.MediaType;

        public override string ContentId => MimePart.ContentId;

        public override Stream ContentStream => MimePart.GetContentStream();

        /// <summary>The part's content is held in the message (nothing is left on a server).</summary>
        public bool? IsContentDownloaded => true;
    }
}
