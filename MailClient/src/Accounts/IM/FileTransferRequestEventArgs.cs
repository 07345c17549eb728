using System;

namespace MailClient.Accounts.IM
{
    /// <summary>
    /// Someone offers a file through a chat account.
    /// </summary>
    public class FileTransferRequestEventArgs : EventArgs
    {
        public FileTransferRequestEventArgs(IMFileTransfer transfer)
        {
            Transfer = transfer;
        }

        public IMFileTransfer Transfer { get; }
    }
}
