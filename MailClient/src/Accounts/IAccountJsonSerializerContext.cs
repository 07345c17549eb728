namespace MailClient.Accounts
{
    /// <summary>
    /// The JSON metadata of the account settings, as the account manager hands it on.
    /// </summary>
    public interface IAccountJsonSerializerContext
    {
    }
}
