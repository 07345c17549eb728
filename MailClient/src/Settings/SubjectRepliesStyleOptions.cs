namespace MailClient.Settings
{
    /// <summary>The prefix a reply's subject gets.</summary>
    public enum SubjectRepliesStyleOptions
    {
        Re,
        RE
    }
}
