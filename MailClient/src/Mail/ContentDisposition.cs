namespace MailClient.Mail
{
    /// <summary>A part's Content-Disposition: "inline" or "attachment", with its file name.</summary>
    public class ContentDisposition
    {
        public ContentDisposition(string disposition)
        {
            Disposition = disposition;
        }

        public string Disposition { get; set; }

        public string FileName { get; set; }

        public bool IsAttachment => string.Equals(Disposition, "attachment", System.StringComparison.OrdinalIgnoreCase);
    }
}
