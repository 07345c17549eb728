using System;

namespace MailClient.Security
{
    [Flags]
    public enum PgpCertificateFindOptions
    {
        None = 0,
        /// <summary>A subkey's id finds its key too, not only the master key's.</summary>
        IncludeSubkeys = 1
    }
}
