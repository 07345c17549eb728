using System;

namespace MailClient.Accounts.IM
{
    /// <summary>A file transfer was added, or ended.</summary>
    public class FileTransferEventArgs : EventArgs
    {
        public FileTransferEventArgs(IMFileTransfer fileTransfer)
        {
            FileTransfer = fileTransfer;
        }

        public IMFileTransfer FileTransfer { get; }
    }
}
