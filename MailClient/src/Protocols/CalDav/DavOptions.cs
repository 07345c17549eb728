/*
 * Bit flags for the DAV services an account uses; the values combine, so 3 means both services.
 */
using System;

namespace MailClient.Protocols.CalDav
{
    [Flags]
    public enum DavOptions
    {
        None = 0,
        CalDav = 1,
        CardDav = 2
    }
}
