namespace MailClient.Attachments
{
    /// <summary>What an attachment holds: a file's content, or a link to a file kept elsewhere.</summary>
    public enum AttachmentType
    {
        File,
        Link
    }
}
