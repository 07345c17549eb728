namespace MailClient.Mail.Classification
{
    /// <summary>
    /// Sorts incoming mail into classes (such as newsletters or social).
    /// </summary>
    public interface IMailClassifier
    {
    }
}
