using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Runs work on a worker thread while showing its progress, and closes when it has ended; an
    /// error of the work is shown to the user.
    /// </summary>
    public class formProgress : BorderlessBaseForm
    {
        public delegate void DoWorkHandler(IProgress<int> progress, CancellationToken cancellationToken);

        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
        private Task task;

        public formProgress(string title, DoWorkHandler work, bool allowCancel)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, allowCancel ? 90 : 50);
            Padding = new Padding(12);
            Controls.Add(progressBar);
            if (allowCancel)
            {
                var cancel = new Button { Text = Resources.UI.Forms.Cancel, Dock = DockStyle.Bottom };
                cancel.Click += (sender, e) => { cancel.Enabled = false; cancellation.Cancel(); };
                Controls.Add(cancel);
            }
            var progress = new Progress<int>(percent => progressBar.Value = Math.Max(0, Math.Min(100, percent)));
            Shown += (sender, e) =>
            {
                task = Task.Run(() => work(progress, cancellation.Token));
                task.ContinueWith(t => Common.UI.Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (t.Exception != null && t.Exception.InnerException is not OperationCanceledException)
                        Common.UI.MessageBox.Show(this, t.Exception.InnerException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }));
            };
            FormClosing += (sender, e) =>
            {
                // The window stays until the work has ended.
                if (task != null && !task.IsCompleted)
                {
                    e.Cancel = true;
                    cancellation.Cancel();
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                cancellation.Dispose();
            base.Dispose(disposing);
        }
    }
}
