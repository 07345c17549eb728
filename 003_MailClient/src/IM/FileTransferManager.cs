using System;
using System.Collections.Generic;
using MailClient.Accounts;
using MailClient.Accounts.IM;

namespace MailClient.IM
{
    /// <summary>
    /// The chat accounts' file transfers, by id.
    /// </summary>
    public class FileTransferManager
    {
        private readonly Dictionary<string, IMFileTransfer> transfers = new Dictionary<string, IMFileTransfer>();

        /// <summary>Raised when someone offers a file; a handler (the chat window) answers it.</summary>
        public event EventHandler<FileTransferRequestEventArgs> IncomingTransferRequested;

        public IMFileTransfer GetFileTransfer(string id)
        {
            lock (transfers)
                return transfers.TryGetValue(id, out var transfer) ? transfer : null;
        }

        public IMFileTransfer AddTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
            string transferId, string description, string to, string thread)
        {
            var transfer = new IMFileTransfer(account, name, fileName, size, direction, transferId, description, to, thread);
            lock (transfers)
                transfers[transferId] = transfer;
            return transfer;
        }

        public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
        {
            IncomingTransferRequested?.Invoke(this, e);
        }
    }
}
