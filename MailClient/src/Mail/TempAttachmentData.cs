namespace MailClient.Mail
{
    /// <summary>A copy of an attachment's content kept in a temporary file.</summary>
    public class TempAttachmentData
    {
        public TempAttachmentData(string tempFileName)
        {
            TempFileName = tempFileName;
        }

        public string TempFileName { get; }
    }
}
