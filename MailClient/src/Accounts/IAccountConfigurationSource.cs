namespace MailClient.Accounts
{
    /// <summary>
    /// Something that makes account configurations for the user, such as the new-account wizard.
    /// </summary>
    public interface IAccountConfigurationSource
    {
    }
}
