using System;

namespace MailClient.Storage.Views
{
    /// <summary>
    /// Runs a view's change notifications on the thread of the window that shows it (a control
    /// does this by itself).
    /// </summary>
    public interface IUIDispatcher
    {
        bool InvokeRequired { get; }

        IAsyncResult BeginInvoke(Delegate method);
    }
}
