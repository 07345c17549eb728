namespace MailClient.ErrorReporter
{
    /// <summary>
    /// Makes the reporters that show and send error reports. Nothing in the program asks one for a
    /// reporter yet, so it declares no members until a caller needs them.
    /// </summary>
    public interface IErrorReporterFactory
    {
    }
}
