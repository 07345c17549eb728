using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace MailClient.Accounts.IM
{
    /// <summary>
    /// A file sent or received through a chat account. The account copies it between the file and
    /// its connection (CopyAsync); the transfer tells how far it has come, and Stop ends it.
    /// </summary>
    public class IMFileTransfer
    {
        public enum FileTransferState
        {
            /// <summary>Waiting for the other side or the connection.</summary>
            Preparing,
            /// <summary>The file is going through.</summary>
            Sending,
            /// <summary>Another name of Sending.</summary>
            Transferring = Sending,
            Completed,
            /// <summary>Another name of Completed, for a file that came.</summary>
            Received = Completed,
            Canceled,
            Declined,
            CouldNotConnect,
            /// <summary>Another name of CouldNotConnect: the other side is offline.</summary>
            Offline = CouldNotConnect,
            ErrorOccurred,
            /// <summary>Another name of ErrorOccurred.</summary>
            Error = ErrorOccurred
        }

        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private long bytesReceived;

        public IMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
            string id, string description, string to, string thread)
        {
            Account = account;
            Name = name;
            FileName = fileName;
            Size = size;
            Direction = direction;
            Id = id;
            Description = description;
            To = to;
            Thread = thread;
        }

        public IIMAccount Account { get; }

        /// <summary>The file's name as the other side gives it.</summary>
        public string Name { get; }

        /// <summary>Where the file is read from or written to.</summary>
        public string FileName { get; }

        public long Size { get; }

        public FileTransferDirection Direction { get; }

        public string Id { get; }

        public string Description { get; }

        public string To { get; }

        public string Thread { get; }

        public FileTransferState State { get; private set; } = FileTransferState.Preparing;

        /// <summary>The bytes gone through so far.</summary>
        public long BytesReceived => Interlocked.Read(ref bytesReceived);

        /// <summary>How much of the file has gone through, from 0 to 100.</summary>
        public int PercentCompleted => Size <= 0 ? (State == FileTransferState.Completed ? 100 : 0) : (int)Math.Min(100, BytesReceived * 100 / Size);

        public event EventHandler<FileTransferProgressEventArgs> ProgressChanged;

        public event EventHandler Completed;

        public event EventHandler Canceled;

        /// <summary>Raised when the other side turns the file down.</summary>
        public event EventHandler Declined;

        public event EventHandler ErrorOccurred;

        /// <summary>
        /// Copies the file from source to destination (the file and the connection, as the
        /// direction has it), reporting progress, until the end of source, Stop or an error.
        /// </summary>
        public async Task CopyAsync(Stream source, Stream destination)
        {
            if (State != FileTransferState.Preparing)
                return;
            State = FileTransferState.Sending;
            var buffer = new byte[64 * 1024];
            try
            {
                int read;
                while ((read = await source.ReadAsync(buffer, 0, buffer.Length, stop.Token).ConfigureAwait(false)) > 0)
                {
                    await destination.WriteAsync(buffer, 0, read, stop.Token).ConfigureAwait(false);
                    Interlocked.Add(ref bytesReceived, read);
                    ProgressChanged?.Invoke(this, new FileTransferProgressEventArgs(this));
                }
                await destination.FlushAsync().ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (stop.IsCancellationRequested)
            {
                return;
            }
            catch (IOException)
            {
                State = FileTransferState.ErrorOccurred;
                ErrorOccurred?.Invoke(this, EventArgs.Empty);
                return;
            }
            State = FileTransferState.Completed;
            Completed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Ends a transfer not yet done: it is canceled.</summary>
        public void Stop()
        {
            if (State != FileTransferState.Preparing && State != FileTransferState.Sending)
                return;
            State = FileTransferState.Canceled;
            stop.Cancel();
            Canceled?.Invoke(this, EventArgs.Empty);
        }
    }
}
