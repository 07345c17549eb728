namespace MailClient.Accounts
{
    /// <summary>
    /// A running chat account.
    /// </summary>
    public interface IIMAccount : IAccount
    {
        IIMAccountConfiguration IMConfiguration { get; }
    }
}
