using System;

namespace MailClient.Storage.Application.Mail
{
    [Flags]
    public enum MailFlags
    {
        None = 0,
        /// <summary>The message has been read.</summary>
        Seen = 1,
        /// <summary>The message came in since the folder was last looked at.</summary>
        Recent = 2
    }
}
