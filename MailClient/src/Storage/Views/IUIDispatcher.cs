using System;

namespace MailClient.Storage.Views
{
    /// <summary>
    /// Runs a view's change notifications on the thread of the window that shows it.
    /// </summary>
    public interface IUIDispatcher
    {
        /// <summary>Queues the delegate, with its arguments, to the window's thread (without waiting for it).</summary>
        void Dispatch(Delegate method, params object[] parameters);

        /// <summary>Whether the calling thread is the window's (nothing needs dispatching).</summary>
        bool CheckAccess();
    }
}
