namespace MailClient.Security
{
    /// <summary>
    /// Guards the stored secrets with the user's master password.
    /// </summary>
    public interface IMasterPasswordManager
    {
    }
}
