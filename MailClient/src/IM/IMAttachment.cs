using System.IO;
using System.Text.Json.Serialization;
using MailClient.Accounts.IM;
using MailClient.Attachments;

namespace MailClient.IM
{
    /// <summary>
    /// A file of a chat message as the history keeps it: where the server offers it (Url), and where
    /// it is kept here once downloaded (Path, in the conversation's files folder).
    /// </summary>
    public class IMAttachment : IMAccountAttachment
    {
        public IMAttachment(ulong oid, string filename, string contentType, string path, string url, long size)
        {
            Oid = oid;
            Filename = filename;
            ContentType = contentType;
            Path = path;
            Url = url;
            Size = size;
        }

        public ulong Oid { get; }

        public string Filename { get; }

        public string ContentType { get; }

        /// <summary>Where the file is kept here; null until it is downloaded.</summary>
        public string Path { get; set; }

        /// <summary>Where the server offers it.</summary>
        public string Url { get; }

        /// <summary>Its size in bytes; -1 while it is not known.</summary>
        public long Size { get; }

        [JsonIgnore]
        public AttachmentType AttachmentType => AttachmentType.File;

        [JsonIgnore]
        public string ReferenceUri => Url;

        [JsonIgnore]
        public string ContentId => null;

        [JsonIgnore]
        public IAttachmentsItem ParentItem => null;

        /// <summary>The file's content; empty while it is not here.</summary>
        [JsonIgnore]
        public Stream ContentStream => Path != null && File.Exists(Path) ? File.OpenRead(Path) : (Stream)new MemoryStream();
    }
}
