namespace MailClient.ErrorReporter
{
    /// <summary>
    /// How an error is reported: without a word to the user, or shown to the user first.
    /// </summary>
    public enum ReporterMode
    {
        SilentAutomaticReport,
        AskUser
    }
}
