using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace MailClient.Tests
{
    /// <summary>
    /// Runs Windows Forms work on one long-lived STA thread, as the program's own UI thread.
    /// </summary>
    public static class UiThread
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() => { foreach (var work in queue.GetConsumingEnumerable()) work(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs the action on the UI thread; then the fonts it left are finalized while that thread
        /// waits (libgdiplus's fonts, deleted on the finalizer thread while the UI thread draws
        /// text, corrupt its heap; .ci/test makes the collections the run needs besides these rare).
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// On the UI thread: runs action while a timer closes every open form, then pumps messages
        /// until one has been closed (at most 10 s); look sees each form before it is closed. Gives the captions of the forms it closed.
        /// </summary>
        public static List<string> CloseDialogsDuring(Action action, Action<Form> look = null)
        {
            var captions = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    look?.Invoke(form);
                    captions.Add(form.Text);
                    form.Close();
                }
            };
            timer.Start();
            action();
            for (var until = DateTime.Now.AddSeconds(10); captions.Count == 0 && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
            timer.Stop();
            return captions;
        }

        /// <summary>
        /// On the UI thread: runs action while a timer answers the message box it opens with its
        /// first button; gives the box's texts (its caption, controls and message).
        /// </summary>
        public static string AnswerMessageBox(Action action)
        {
            var texts = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                timer.Dispose();
                texts.Add(string.Join(" ", All(box).Select(c => c.Text).Concat(box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)))));
                All(box).OfType<Button>().First().PerformClick();
            };
            timer.Start();
            action();
            for (var end = DateTime.Now.AddSeconds(5); texts.Count == 0 && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            return Xunit.Assert.Single(texts);
        }

        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
