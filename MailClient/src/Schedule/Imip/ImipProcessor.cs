using System;
using MailClient.Mail;

namespace MailClient.Schedule.Imip
{
    /// <summary>
    /// Scheduling messages sent by mail (iMIP, RFC 6047).
    /// </summary>
    public static class ImipProcessor
    {
        /// <summary>True when the message's own Content-Type is text/calendar with an iTIP method.</summary>
        public static bool IsImipByHeader(IMail mail)
        {
            if (!mail.Headers.TryGetValue("Content-Type", out var contentType))
                return false;
            var parts = contentType.Split(';');
            return parts[0].Trim().Equals("text/calendar", StringComparison.OrdinalIgnoreCase)
                && Array.Exists(parts, p => p.Trim().StartsWith("method=", StringComparison.OrdinalIgnoreCase));
        }
    }
}
