using System;

namespace MailClient.Accounts.IM
{
    /// <summary>More of a file has gone through.</summary>
    public class FileTransferProgressEventArgs : EventArgs
    {
        public FileTransferProgressEventArgs(IMFileTransfer fileTransfer)
        {
            FileTransfer = fileTransfer;
        }

        public IMFileTransfer FileTransfer { get; }

        /// <summary>How many bytes of the file have come so far.</summary>
        public long BytesReceived => FileTransfer.BytesReceived;
    }
}
