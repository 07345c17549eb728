using System;

namespace MailClient.Accounts
{
    /// <summary>An account's server could not be reached or refused it.</summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
