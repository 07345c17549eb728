namespace MailClient.Accounts.AutoDiscover
{
    /// <summary>
    /// What finding an account's settings asks of the program: its OAuth providers, and the
    /// configurations of the services found.
    /// </summary>
    public interface IAutoDiscoverInteractionController
    {
        bool IsKnownOAuthProvider(string providerName);

        IBindableAccountConfiguration CreateLicensingAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials);

        IBindableAccountConfiguration CreateWebDavConfiguration(string accountName, CredentialsConfiguration credentials, string host,
            CredentialsModelTypes accountCredentialsModel, bool onlyCalDAV, bool onlyCardDAV);

        IBindableAccountConfiguration CreateJabberAccountConfiguration(string accountName, CredentialsConfiguration credentials, string host, int port,
            string serverDomain, bool useSSL, CredentialsModelTypes accountCredentialsModel);

        IBindableAccountConfiguration CreateIceWarpChatAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials);
    }
}
