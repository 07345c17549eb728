using System.ComponentModel;
using System.IO;

namespace MailClient.Utils
{
    public static class StreamHelper
    {
        /// <summary>Copies the rest of the source into the destination.</summary>
        public static void CopyStream(Stream source, Stream destination)
        {
            source.CopyTo(destination);
        }

        /// <summary>
        /// Copies the rest of the source into the destination, stopping when the worker (if any)
        /// is asked to cancel: false then, true when all was copied.
        /// </summary>
        public static bool CopyStream(this Stream source, Stream destination, BackgroundWorker worker)
        {
            byte[] buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (worker != null && worker.CancellationPending)
                    return false;
                destination.Write(buffer, 0, read);
            }
            return true;
        }
    }
}
