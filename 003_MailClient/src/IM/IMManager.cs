namespace MailClient.IM
{
    /// <summary>
    /// The program's chat services.
    /// </summary>
    public class IMManager
    {
        public static IMManager Instance { get; } = new IMManager();

        private IMManager()
        {
        }

        public FileTransferManager FileTransferManager { get; } = new FileTransferManager();
    }
}
