namespace MailClient.Accounts
{
    /// <summary>An account whose mail rules are kept on its server.</summary>
    public interface IServerRulesAccount : IAccount
    {
    }
}
