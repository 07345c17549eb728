using System.IO;

namespace MailClient.ErrorReporter
{
    /// <summary>
    /// Makes reporters that keep the reports in a file of the log folder.
    /// </summary>
    public class ErrorReporterFactory : IErrorReporterFactory
    {
        private readonly string reportFile;

        public ErrorReporterFactory(string logFolder)
        {
            reportFile = Path.Combine(logFolder, "errors.log");
        }

        public IErrorReporter Create() => new ErrorReporter(reportFile);
    }
}
