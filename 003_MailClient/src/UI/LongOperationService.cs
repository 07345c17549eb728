using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.UI.Forms;

namespace MailClient.UI
{
    /// <summary>
    /// Runs work that takes a while off the UI thread while a progress window over the parent
    /// tells what is being done, and offers to cancel it.
    /// </summary>
    public class LongOperationService
    {
        private readonly Control parent;
        private readonly List<Form> progressForms = new List<Form>();

        /// <summary>The progress windows belong to parent's form; with no parent, to the top-level window of the moment.</summary>
        public LongOperationService(Control parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// On the UI thread: runs work on another thread, showing caption in a progress window
        /// that keeps the parent's form disabled until the work ends. With cancellable the
        /// window's Cancel button (or closing it) cancels the work's token; the window stays until
        /// the work has ended. An exception of the work comes out here.
        /// </summary>
        public void InitOperation(string caption, Action<CancellationToken> work, bool cancellable)
        {
            using var cancellation = new CancellationTokenSource();
            Form owner = parent?.FindForm() ?? UIUtils.FindTopLevelForm();
            using var form = new BorderlessBaseForm
            {
                Text = caption,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                ClientSize = new Size(360, 90)
            };
            form.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Bounds = new Rectangle(12, 16, 336, 20) });
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, Bounds = new Rectangle(273, 52, 75, 26), Visible = cancellable };
            cancel.Click += (sender, e) => { cancel.Enabled = false; cancellation.Cancel(); };
            form.Controls.Add(cancel);

            var task = Task.Run(() => work(cancellation.Token));
            form.FormClosing += (sender, e) =>
            {
                if (!task.IsCompleted)
                {
                    e.Cancel = true;
                    if (cancellable)
                        cancellation.Cancel();
                }
            };
            lock (progressForms)
                progressForms.Add(form);
            if (owner != null)
                owner.Enabled = false;
            try
            {
                form.Show(owner);
                // The window's own message loop: it may be hidden and shown again meanwhile.
                while (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(15))
                    Application.DoEvents();
            }
            finally
            {
                lock (progressForms)
                    progressForms.Remove(form);
                if (owner != null)
                    owner.Enabled = true;
                form.Close();
            }
            task.GetAwaiter().GetResult();
        }

        /// <summary>Hides this service's progress windows while action runs (a window of its own comes up), then shows them again.</summary>
        public void HideFormsForAction(Action action)
        {
            List<Form> hidden;
            lock (progressForms)
                hidden = progressForms.FindAll(form => form.Visible);
            hidden.ForEach(form => form.Hide());
            try
            {
                action();
            }
            finally
            {
                hidden.ForEach(form => { if (!form.IsDisposed) form.Show(); });
            }
        }
    }
}
