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
    }
}
