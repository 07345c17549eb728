using MailClient.Accounts;
using MailClient.Accounts.OperationContexts;

namespace MailClient.Authentication
{
    /// <summary>
    /// A sign-in to an account that the user asked for: while it is open, the account's OAuth
    /// sign-in may open (Program.AccountManager.OpenOAuth); otherwise the user is told that the
    /// account needs authorization.
    /// </summary>
    public sealed class AuthorizationContext : OperationContext
    {
        public AuthorizationContext(IAccountConfiguration configuration)
            : base(configuration)
        {
        }
    }
}
