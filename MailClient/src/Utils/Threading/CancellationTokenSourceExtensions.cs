using System;
using System.Threading;

namespace MailClient.Utils.Threading
{
    public static class CancellationTokenSourceExtensions
    {
        /// <summary>Cancels what the source's token is given to and disposes it; a source already disposed is left as it is.</summary>
        public static void CancelSafelyAndDispose(this CancellationTokenSource source)
        {
            try
            {
                source.Cancel();
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            source.Dispose();
        }
    }
}
