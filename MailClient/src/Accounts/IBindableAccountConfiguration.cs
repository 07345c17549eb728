namespace MailClient.Accounts
{
    /// <summary>
    /// A configuration that can be bound to another account's configuration, named by its UID.
    /// </summary>
    public interface IBindableAccountConfiguration : IAccountConfiguration
    {
        string BindingConfigurationUID { get; set; }

        CredentialsModelTypes AccountCredentialsModel { get; set; }
    }
}
