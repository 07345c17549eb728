namespace MailClient.Accounts
{
    /// <summary>
    /// A running account made from its configuration.
    /// </summary>
    public interface IAccount
    {
        IAccountConfiguration Configuration { get; }

        AccountType AccountType { get; }

        /// <summary>
        /// Setting true asks the account manager first; a refused change leaves the account offline.
        /// </summary>
        bool Online { get; set; }

        /// <summary>Its folders.</summary>
        MailClient.Storage.Application.FolderCache FolderCache { get; }

        /// <summary>Whether it is online; when not, why.</summary>
        bool GetOnlineState(out OfflineReason reason);
    }
}
