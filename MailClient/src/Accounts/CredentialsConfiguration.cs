/*
 * Holds an account's username and password, each an empty string until set.
 */
namespace MailClient.Accounts
{
    public class CredentialsConfiguration
    {
        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
    }
}
