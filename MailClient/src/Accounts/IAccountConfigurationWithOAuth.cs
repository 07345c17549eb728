namespace MailClient.Accounts
{
    /// <summary>
    /// A configuration that signs in through an OAuth provider.
    /// </summary>
    public interface IAccountConfigurationWithOAuth : IAccountConfiguration
    {
        string ProviderName { get; }
    }
}
