namespace MailClient.Mail.Classification
{
    /// <summary>The class a mail is sorted into (by the classifier or by the user).</summary>
    public enum MailClassification
    {
        None,
        Newsletter,
        Social,
        Notification
    }
}
