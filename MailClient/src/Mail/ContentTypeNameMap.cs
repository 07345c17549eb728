namespace MailClient.Mail
{
    /// <summary>The name a kind of file is shown with, by its media type.</summary>
    public static class ContentTypeNameMap
    {
        /// <summary>The usual extension of the media type with the word for a file ("PDF File"); the word alone for an unknown type.</summary>
        public static string MapContentTypeToName(string contentType)
        {
            if (!string.IsNullOrEmpty(contentType) && MimeKit.MimeTypes.TryGetExtension(contentType, out string extension))
                return extension.TrimStart('.').ToUpperInvariant() + " " + MailClient.Resources.UI.Mail.File;
            return MailClient.Resources.UI.Mail.File;
        }
    }
}
