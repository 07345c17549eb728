namespace MailClient.Accounts
{
    /// <summary>An account whose server keeps the categories of its items itself (the local store keeps them with the items).</summary>
    public interface ICategoryAccount
    {
    }
}
