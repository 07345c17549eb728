namespace MailClient.Accounts
{
    /// <summary>
    /// The settings of a chat account.
    /// </summary>
    public interface IIMAccountConfiguration : IAccountConfiguration
    {
        /// <summary>The status text the user shows to contacts; null when none is set.</summary>
        string UserStatusText { get; }
    }
}
