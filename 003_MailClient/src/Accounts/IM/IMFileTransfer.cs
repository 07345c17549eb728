namespace MailClient.Accounts.IM
{
    /// <summary>
    /// A file sent or received through a chat account.
    /// </summary>
    public class IMFileTransfer
    {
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
    }
}
