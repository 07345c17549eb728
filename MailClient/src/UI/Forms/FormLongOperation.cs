using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The window shown while a long operation runs: its name, a moving bar and Cancel, which asks
    /// the operation to stop through its cancellation token.
    /// </summary>
    public class FormLongOperation : BorderlessBaseForm
    {
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        private FormLongOperation(string operationName, bool cancellable)
        {
            Text = operationName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 90);
            Padding = new Padding(12);
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, Dock = DockStyle.Bottom, Visible = cancellable };
            cancel.Click += (sender, e) => { cancel.Enabled = false; cancellation.Cancel(); };
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Top });
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>
        /// Runs work on a worker thread while the window is shown over owner (else over the
        /// program's top-level window) and returns when it has ended. An exception of the work is
        /// thrown here inside a TargetInvocationException. Without cancellable there is no Cancel.
        /// </summary>
        public static void InitOperation(IWin32Window owner, string operationName, Action<CancellationToken> work, bool cancellable = true)
        {
            using var form = new FormLongOperation(operationName, cancellable);
            Task task = null;
            form.Shown += (sender, e) =>
            {
                task = Task.Run(() => work(form.cancellation.Token));
                task.ContinueWith(t => Common.UI.Marshalling.SafeBeginInvoke(form, form.Close));
            };
            // The window closes only once the work has ended.
            form.FormClosing += (sender, e) =>
            {
                if (task != null && !task.IsCompleted)
                {
                    e.Cancel = true;
                    form.cancellation.Cancel();
                }
            };
            form.ShowDialog(owner ?? UIUtils.FindTopLevelForm());
            if (task?.Exception != null)
                throw new TargetInvocationException(task.Exception.InnerExceptions.First());
        }

        public static void InitOperation(string operationName, Action<CancellationToken> work)
        {
            InitOperation(null, operationName, work);
        }

        /// <summary>Runs work that cannot be cancelled under the window.</summary>
        public static void InitOperation(string operationName, Action work)
        {
            InitOperation(null, operationName, cancellationToken => work(), false);
        }

        /// <summary>Runs action with the long operation windows now open hidden, so that what it shows is not covered.</summary>
        public static void HideFormsForAction(Action action)
        {
            var shown = Application.OpenForms.OfType<FormLongOperation>().Where(f => f.Visible).ToList();
            shown.ForEach(f => f.Hide());
            try
            {
                action();
            }
            finally
            {
                shown.Where(f => !f.IsDisposed).ToList().ForEach(f => f.Show());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                cancellation.Dispose();
            base.Dispose(disposing);
        }
    }
}
