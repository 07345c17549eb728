namespace MailClient.Storage.Mail
{
    /// <summary>Whether a message still waits to reach its server.</summary>
    public enum MailSyncState
    {
        Synchronized = 0,
        /// <summary>In the Outbox, waiting to be sent.</summary>
        PendingSend = 1
    }
}
