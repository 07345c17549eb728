/*
 * Supplies the WorkerStatus that DummyInteractionController.CreateWorkerStatus returns for each
 * account, overriding its custom-log and exception-report hooks.
 */
using MailClient.Commands;
using MailClient.Common.UI;
using MailClient.Mail.Synchronization;
using System;

namespace MailClient.Protocols;

internal class DummyWorkerStatus : WorkerStatus
{
  public override void AddCustomLogEntry(string caption, string detail)
  {
    throw new NotImplementedException();
  }

  public override void ReportException(Exception e)
  {
    throw new NotImplementedException();
  }
}
