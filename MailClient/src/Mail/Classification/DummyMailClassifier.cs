namespace MailClient.Mail.Classification
{
    /// <summary>
    /// The classifier of a program that classifies nothing: every mail keeps the class it has.
    /// </summary>
    public class DummyMailClassifier : IMailClassifier
    {
    }
}
