using System.IO;

namespace MailClient.IM
{
    /// <summary>
    /// A file of a chat message, kept in the chat history's folder once it has come.
    /// </summary>
    public class IMAttachment
    {
        public IMAttachment(ulong oid, string filename, string contentType, string path, string url)
        {
            Oid = oid;
            Filename = filename;
            ContentType = contentType;
            Path = path;
            Url = url;
        }

        /// <summary>Its id within the account's history.</summary>
        public ulong Oid { get; }

        public string Filename { get; }

        public string ContentType { get; }

        /// <summary>Where the file is kept here; null until it is downloaded.</summary>
        public string Path { get; set; }

        /// <summary>Where the server offers it.</summary>
        public string Url { get; }

        /// <summary>The file's content; empty while it is not here.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public Stream ContentStream => Path != null && File.Exists(Path) ? File.OpenRead(Path) : (Stream)new MemoryStream();
    }
}
