using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Runs work on a worker thread while showing its progress (and the text of the item it is
    /// at), and closes when it has ended; an error of the work is shown to the user. The work is
    /// given the window (to own the questions it asks), a way to report its progress and a token
    /// that Cancel sets; Cancelled tells afterwards whether the work was cancelled.
    /// </summary>
    public class formProgress : BorderlessBaseForm
    {
        public delegate void DoWorkHandler(IProgress<int> progress, CancellationToken cancellationToken);

        /// <summary>Work run by a BackgroundWorker: ReportProgress(-1, text) hands an error text to the window, e.Cancel tells of a cancel.</summary>
        public delegate void WorkerHandler(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken);

        public delegate Task AsyncWorkHandler(IWin32Window owner, IProgressReporter progressReporter, CancellationToken cancellationToken);

        /// <summary>Shows what the work reports, on the window's thread.</summary>
        private sealed class Reporter : IProgressReporter
        {
            private readonly formProgress form;

            public Reporter(formProgress form)
            {
                this.form = form;
            }

            public void ReportProgress(int percent) => form.ShowProgress(percent, null);

            public void ReportProgress(int percent, string text) => form.ShowProgress(percent, text);

            public void ReportCompleted() => form.ShowProgress(100, null);
        }

        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label label = new Label { Dock = DockStyle.Top, AutoEllipsis = true, Height = 20 };
        private BackgroundWorker worker;
        private bool running;

        public formProgress(string title, DoWorkHandler work, bool allowCancel)
            : this(title, allowCancel)
        {
            var progress = new Progress<int>(percent => ShowProgress(percent, null));
            Shown += (sender, e) => RunTask(Task.Run(() => work(progress, cancellation.Token)));
        }

        public formProgress(string title, AsyncWorkHandler work, bool allowCancel = true)
            : this(title, allowCancel)
        {
            var reporter = new Reporter(this);
            Shown += (sender, e) => RunTask(Task.Run(() => work(this, reporter, cancellation.Token)));
        }

        public formProgress(string title, WorkerHandler work, bool allowCancel)
            : this(title, allowCancel)
        {
            worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (sender, e) => work(this, worker, e, cancellation.Token);
            worker.ProgressChanged += (sender, e) =>
            {
                if (e.ProgressPercentage == -1)
                {
                    Common.UI.MessageBox.Show(this, e.UserState as string, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Disabled under the message, the window did not close if the work ended meanwhile.
                    if (!running)
                        Close();
                }
                else
                    ShowProgress(e.ProgressPercentage, e.UserState as string);
            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                running = false;
                if (e.Error != null)
                    Common.UI.MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (e.Cancelled)
                    Cancelled = true;
                Close();
            };
            Shown += (sender, e) =>
            {
                running = true;
                worker.RunWorkerAsync();
            };
        }

        private formProgress(string title, bool allowCancel)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, allowCancel ? 110 : 70);
            Padding = new Padding(12);
            Controls.Add(progressBar);
            Controls.Add(label);
            if (allowCancel)
            {
                var cancel = new Button { Text = Resources.UI.Forms.Cancel, Dock = DockStyle.Bottom };
                cancel.Click += (sender, e) =>
                {
                    cancel.Enabled = false;
                    Cancel();
                };
                Controls.Add(cancel);
            }
            FormClosing += (sender, e) =>
            {
                // The window stays until the work has ended.
                if (running)
                {
                    e.Cancel = true;
                    Cancel();
                }
            };
        }

        /// <summary>Whether the work was cancelled (by Cancel, or by the work itself).</summary>
        public bool Cancelled { get; private set; }

        private void Cancel()
        {
            cancellation.Cancel();
            if (worker != null && worker.IsBusy)
                worker.CancelAsync();
        }

        private void ShowProgress(int percent, string text)
        {
            Common.UI.Marshalling.SafeBeginInvoke(this, () =>
            {
                progressBar.Value = Math.Max(0, Math.Min(100, percent));
                if (text != null)
                    label.Text = text;
            });
        }

        private void RunTask(Task task)
        {
            running = true;
            task.ContinueWith(t => Common.UI.Marshalling.SafeBeginInvoke(this, () =>
            {
                running = false;
                var error = t.Exception?.InnerException;
                if (t.IsCanceled || error is OperationCanceledException || cancellation.IsCancellationRequested)
                    Cancelled = true;
                else if (error != null)
                    Common.UI.MessageBox.Show(this, error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                cancellation.Dispose();
                worker?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
