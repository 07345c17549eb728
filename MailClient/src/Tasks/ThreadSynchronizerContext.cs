using System;
using System.Threading;

namespace MailClient.Tasks
{
    /// <summary>
    /// A scope in which the thread has no synchronization context: work continued from it is not
    /// posted back to (and waited for on) the UI thread. Dispose restores the thread's context.
    /// </summary>
    public sealed class ThreadSynchronizerContext : IDisposable
    {
        private readonly SynchronizationContext previous;

        public ThreadSynchronizerContext()
        {
            previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }
}
