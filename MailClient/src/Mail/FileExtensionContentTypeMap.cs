namespace MailClient.Mail
{
    /// <summary>The media type of a file by the extension of its name (MimeKit's table).</summary>
    public static class FileExtensionContentTypeMap
    {
        /// <summary>The media type for the file's extension; false (and application/octet-stream) when the extension is not known.</summary>
        public static bool TryMapFileNameToContentType(string fileName, out string contentType)
        {
            contentType = MimeKit.MimeTypes.GetMimeType(fileName ?? string.Empty);
            return contentType != "application/octet-stream";
        }
    }
}
