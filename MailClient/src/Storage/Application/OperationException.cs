using System;

namespace MailClient.Storage.Application
{
    /// <summary>A store operation that could not be done; its message is for the user.</summary>
    public class OperationException : Exception
    {
        public OperationException(string message)
            : base(message)
        {
        }
    }
}
