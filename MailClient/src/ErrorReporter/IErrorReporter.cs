/*
 * Declares the one call through which an exception is passed on to be reported, in a given mode.
 */
using System;

namespace MailClient.ErrorReporter
{
    public interface IErrorReporter
    {
        void ReportException(Exception exception, ReporterMode mode);
    }
}
