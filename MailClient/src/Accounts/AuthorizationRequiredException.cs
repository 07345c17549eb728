using System;

namespace MailClient.Accounts
{
    /// <summary>
    /// An account can't work until the user signs in to it again.
    /// </summary>
    public class AuthorizationRequiredException : Exception
    {
        public AuthorizationRequiredException(IAccount account, string message)
            : base(message)
        {
            Account = account;
        }

        public IAccount Account { get; }
    }
}
