namespace MailClient.Accounts
{
    /// <summary>
    /// How an account signs in: with a user name and password, with an OAuth 2 token, or with the
    /// credentials of the account it is bound to.
    /// </summary>
    public enum CredentialsModelTypes
    {
        UsernamePassword,
        OAuth2,
        AlreadyUsedCredentials
    }
}
