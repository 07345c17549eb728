using System;

namespace MailClient.Storage.Application.Mail
{
    /// <summary>An item's content was asked for while it is not downloaded from its server.</summary>
    public class NotDownloadedException : Exception
    {
        public NotDownloadedException()
            : base("The item is not downloaded.")
        {
        }

        public NotDownloadedException(string message)
            : base(message)
        {
        }
    }
}
