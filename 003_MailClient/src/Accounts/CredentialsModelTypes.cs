namespace MailClient.Accounts
{
    /// <summary>
    /// How an account signs in: with a user name and password, or with an OAuth 2 token.
    /// </summary>
    public enum CredentialsModelTypes
    {
        UsernamePassword,
        OAuth2
    }
}
