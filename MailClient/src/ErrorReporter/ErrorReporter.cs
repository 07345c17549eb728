using System;
using System.IO;
using System.Windows.Forms;
using MailClient.UI;

namespace MailClient.ErrorReporter
{
    /// <summary>
    /// Adds each report (time, mode, the exception with its stack) to the report file; in AskUser
    /// mode the user is shown the error too.
    /// </summary>
    public class ErrorReporter : IErrorReporter
    {
        private static readonly object fileLock = new object();
        private readonly string reportFile;

        public ErrorReporter(string reportFile)
        {
            this.reportFile = reportFile;
        }

        public void ReportException(Exception exception, ReporterMode mode)
        {
            lock (fileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(reportFile));
                File.AppendAllText(reportFile, DateTime.Now.ToString("o") + " " + mode + Environment.NewLine + exception + Environment.NewLine + Environment.NewLine);
            }
            if (mode == ReporterMode.AskUser)
                Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), exception.Message, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
