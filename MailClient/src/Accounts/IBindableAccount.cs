namespace MailClient.Accounts
{
    /// <summary>
    /// An account whose configuration may be bound to another account.
    /// </summary>
    public interface IBindableAccount : IAccount
    {
        /// <summary>
        /// The account named by the configuration's BindingConfigurationUID, or null.
        /// </summary>
        IAccount BindingAccount { get; }
    }
}
