using System;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    /// <summary>
    /// Posts work to the UI thread through InvokeForm, a hidden control made on that thread at start.
    /// </summary>
    public static class Marshalling
    {
        public static Control InvokeForm { get; private set; }

        /// <summary>The program is closing (set when the application exits): no more work is posted.</summary>
        public static bool ShuttingDown { get; set; }

        /// <summary>
        /// Makes InvokeForm and its window handle on the calling thread, which must be the UI thread.
        /// </summary>
        public static void CreateInvokeForm()
        {
            var control = new Control();
            _ = control.Handle;
            InvokeForm = control;
        }

        /// <summary>
        /// Runs action on the thread of control and waits for it; at once when called on that
        /// thread. Does nothing when the control is missing, disposed or has no handle.
        /// </summary>
        public static void SafeInvoke(Control control, Action action)
        {
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return;
            if (control.InvokeRequired)
                control.Invoke(new Action(() =>
                {
                    // The control may have been disposed while the call waited for its thread.
                    if (!control.IsDisposed)
                        action();
                }));
            else
                action();
        }

        /// <summary>
        /// Posts action to the thread of control. Does nothing and returns null when the control is
        /// missing, disposed or has no handle yet, or loses it meanwhile.
        /// </summary>
        public static IAsyncResult SafeBeginInvoke(Control control, Action action)
        {
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return null;

            try
            {
                return control.BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts action to the control's thread, to run after the message being handled, without
        /// asking whether the control has its window yet: until it has, the action is posted
        /// through the program's invoke form. Nothing runs for a disposed control.
        /// </summary>
        public static IAsyncResult SafeBeginInvokeNoCheck(this Control control, Action action)
        {
            if (control == null || control.IsDisposed)
                return null;
            var target = control.IsHandleCreated ? control : InvokeForm;
            return SafeBeginInvoke(target, () =>
            {
                if (!control.IsDisposed)
                    action();
            });
        }

        /// <summary>As SafeBeginInvoke; the result's EndInvoke gives func's value.</summary>
        public static IAsyncResult SafeBeginInvoke<T>(Control control, Func<T> func)
        {
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return null;

            try
            {
                return control.BeginInvoke(func);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>True when the caller is not on the (usable) control's thread.</summary>
        public static bool SafeInvokeRequired(Control control)
        {
            return control != null && !control.IsDisposed && control.IsHandleCreated && control.InvokeRequired;
        }
    }
}
