/*
 * Collects one-line status and error messages into the shared Log list, prefixing each with an
 * account name when one is known. Each account gets its own AccountWorkerStatus from
 * CreateWorkerStatus, which stamps that account on every entry it adds. ReportException on
 * GUIStatus itself finds an account only on an AuthorizationRequiredException.
 */
using System;
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Protocols;

namespace MailClient.UI
{
    /// <summary>
    /// The program's status log: what the accounts' workers tell and the errors they meet, one
    /// line each, newest last, for the status views to show.
    /// </summary>
    public class GUIStatus
    {
        public static GUIStatus Instance { get; } = new GUIStatus();

        public BindableList<string> Log { get; } = new BindableList<string>();

        public void ReportException(Exception e)
        {
            Add((e as AuthorizationRequiredException)?.Account, e.Message, null);
        }

        public WorkerStatus CreateWorkerStatus(IAccount account) => new AccountWorkerStatus(this, account);

        private void Add(IAccount account, string caption, string detail)
        {
            // Example: account "Home", caption "Sync" and detail "3 new" give "Home: Sync - 3
            // new". No account and a null detail give just "Sync".
            string line = (account != null ? account.Configuration.AccountName + ": " : "") + caption + (string.IsNullOrEmpty(detail) ? "" : " - " + detail);
            // Locking on the list itself serialises concurrent Add calls. Other code that touches
            // Log needs the same lock to stay in step.
            lock (Log)
                Log.Add(line);
        }

        private sealed class AccountWorkerStatus : WorkerStatus
        {
            private readonly GUIStatus status;
            private readonly IAccount account;

            public AccountWorkerStatus(GUIStatus status, IAccount account)
            {
                this.status = status;
                this.account = account;
            }

            public override void AddCustomLogEntry(string caption, string detail) => status.Add(account, caption, detail);

            public override void ReportException(Exception e) => status.Add(account, e.Message, null);
        }
    }
}
