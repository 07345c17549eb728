using System;

namespace MailClient.Protocols
{
    /// <summary>
    /// Where an account's worker tells what it is doing and what went wrong.
    /// </summary>
    public abstract class WorkerStatus
    {
        public abstract void AddCustomLogEntry(string caption, string detail);

        public abstract void ReportException(Exception e);
    }
}
