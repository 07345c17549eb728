namespace MailClient.Mail
{
    /// <summary>A Content-Type value: the media type ("text/html") with its charset and name.</summary>
    public class ContentType
    {
        public ContentType(string value)
        {
            if (!string.IsNullOrEmpty(value) && MimeKit.ContentType.TryParse(value, out MimeKit.ContentType parsed))
            {
                MediaType = parsed.MimeType.ToLowerInvariant();
                CharSet = parsed.Charset;
                Name = parsed.Name;
            }
            else
            {
                MediaType = "application/octet-stream";
            }
        }

        public ContentType(string mediaType, string charSet, string name)
        {
            MediaType = mediaType;
            CharSet = charSet;
            Name = name;
        }

        /// <summary>Type and subtype, lower case ("text/plain").</summary>
        public string MediaType { get; }

        /// <summary>The media type without its subtype, lower case ("text").</summary>
        public string Type => MediaType.Split('/')[0];

        /// <summary>The charset parameter; null without one.</summary>
        public string CharSet { get; }

        public string Name { get; }

        public override string ToString()
        {
            var type = MimeKit.ContentType.Parse(MediaType);
            if (!string.IsNullOrEmpty(CharSet))
                type.Charset = CharSet;
            if (!string.IsNullOrEmpty(Name))
                type.Name = Name;
            return type.ToString();
        }
    }
}
