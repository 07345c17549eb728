namespace MailClient.Mail
{
    /// <summary>
    /// A cloud attachment of a received message (a message/external-body part whose access type
    /// is URL, RFC 2017): it is opened in the browser through its link.
    /// </summary>
    public class ReceivedCloudAttachment : CloudAttachment
    {
        public ReceivedCloudAttachment(string fileName, long size, SharedLink sharedLink) : base(fileName, size, sharedLink)
        {
        }
    }
}
