/*
 * Keeps the chat file transfers in a dictionary keyed by transfer id and raises each transfer's
 * own events again as manager-wide ones, so a listener subscribes once instead of once per
 * transfer. AddTransfer creates, registers and wires a transfer, then announces it; incoming
 * offers are passed out through OnIncomingTransferRequested for a handler to answer. Lookups and
 * additions lock the dictionary, but events are raised on whatever thread the transfer raises
 * them.
 */
using System;
using System.Collections.Generic;
using MailClient.Accounts;
using MailClient.Accounts.IM;

namespace MailClient.IM
{
    /// <summary>
    /// The chat accounts' file transfers, by id; their progress and ends are raised here for all.
    /// </summary>
    public class FileTransferManager
    {
        private readonly Dictionary<string, IMFileTransfer> transfers = new Dictionary<string, IMFileTransfer>();

        /// <summary>Raised when someone offers a file; a handler (the chat window) answers it.</summary>
        public event EventHandler<FileTransferRequestEventArgs> IncomingTransferRequested;

        public event EventHandler<FileTransferEventArgs> TransferAdded;

        public event EventHandler<FileTransferProgressEventArgs> TransferProgressChanged;

        public event EventHandler<FileTransferEventArgs> TransferCompleted;

        public event EventHandler<FileTransferEventArgs> TransferDeclined;

        public event EventHandler<FileTransferEventArgs> TransferError;

        public event EventHandler<FileTransferEventArgs> TransferCanceled;

        public IMFileTransfer GetFileTransfer(string id)
        {
            // An unknown id gives null rather than throwing.
            lock (transfers)
                return transfers.TryGetValue(id, out var transfer) ? transfer : null;
        }

        public IMFileTransfer AddTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
            string transferId, string description, string to, string thread)
        {
            var transfer = new IMFileTransfer(account, name, fileName, size, direction, transferId, description, to, thread);
            lock (transfers)
                transfers[transferId] = transfer;
            // Progress arguments are passed on as they came; the other events wrap the transfer in
            // a new FileTransferEventArgs, with the manager as sender.
            transfer.ProgressChanged += (s, e) => TransferProgressChanged?.Invoke(this, e);
            transfer.Completed += (s, e) => TransferCompleted?.Invoke(this, new FileTransferEventArgs(transfer));
            transfer.Declined += (s, e) => TransferDeclined?.Invoke(this, new FileTransferEventArgs(transfer));
            transfer.ErrorOccurred += (s, e) => TransferError?.Invoke(this, new FileTransferEventArgs(transfer));
            transfer.Canceled += (s, e) => TransferCanceled?.Invoke(this, new FileTransferEventArgs(transfer));
            // Raised after registering, so a handler can already find the transfer through
            // GetFileTransfer.
            TransferAdded?.Invoke(this, new FileTransferEventArgs(transfer));
            return transfer;
        }

        public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
        {
            IncomingTransferRequested?.Invoke(this, e);
        }
    }
}
