namespace MailClient.Storage.Application.Template
{
    /// <summary>A file a template puts into the messages made from it.</summary>
    public class TemplateAttachment
    {
        public string FileName { get; set; }

        public byte[] Content { get; set; }
    }
}
