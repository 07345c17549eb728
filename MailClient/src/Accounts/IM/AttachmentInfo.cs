namespace MailClient.Accounts.IM
{
    /// <summary>A file a chat account can download: its name, type and where the server offers it.</summary>
    public class AttachmentInfo
    {
        public AttachmentInfo(string filename, string contentType, string url)
        {
            Filename = filename;
            ContentType = contentType;
            Url = url;
        }

        public string Filename { get; }

        public string ContentType { get; }

        public string Url { get; }
    }
}
