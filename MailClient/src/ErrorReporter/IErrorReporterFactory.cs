namespace MailClient.ErrorReporter
{
    /// <summary>
    /// Makes the reporters that show and send error reports.
    /// </summary>
    public interface IErrorReporterFactory
    {
        IErrorReporter Create();
    }
}
