using System;
using System.Threading;
using System.Windows.Forms;
using MailClient.UI.Forms;

namespace MailClient.Utils
{
    /// <summary>
    /// Runs long operations under a progress window over its parent control (over the program's
    /// top-level window without one).
    /// </summary>
    public class LongOperationService
    {
        private readonly Control parent;

        public LongOperationService(Control parent)
        {
            this.parent = parent;
        }

        /// <summary>Returns once work has ended; its exception comes inside a TargetInvocationException.</summary>
        public void InitOperation(string operationName, Action<CancellationToken> work, bool cancellable = true)
        {
            FormLongOperation.InitOperation(parent?.FindForm(), operationName, work, cancellable);
        }

        /// <summary>
        /// Runs work under the progress window and gives its result; the default of T when it was
        /// cancelled.
        /// </summary>
        public T AwaitTaskAsLongOperation<T>(string operationName, Func<CancellationToken, System.Threading.Tasks.Task<T>> work)
        {
            T result = default;
            try
            {
                InitOperation(operationName, cancellationToken => result = work(cancellationToken).GetAwaiter().GetResult());
            }
            catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is OperationCanceledException)
            {
                return default;
            }
            return result;
        }

        /// <summary>Runs action with the progress windows hidden, so that they don't cover what it shows.</summary>
        public void HideFormsForAction(Action action)
        {
            FormLongOperation.HideFormsForAction(action);
        }
    }
}
