using System;
using MailClient.ErrorReporter;

namespace MailClient.UI.Controls
{
    /// <summary>Reports an error the user need not be asked about, through the program's error reporter.</summary>
    public static class ErrorReporter
    {
        public static void ReportError(Exception error)
        {
            Program.ErrorReporterFactory.Create().ReportException(error, ReporterMode.SilentAutomaticReport);
        }
    }
}
