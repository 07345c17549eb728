using System.Collections.Generic;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>
    /// A mail message. Its content is held by MimeKit (<see cref="MimeMessage"/>); the envelope and
    /// the header fields are read from it (see <see cref="MailEnvelope.FromMimeMessage"/> and
    /// <see cref="MailHeaderDictionary.FromMimeMessage"/>).
    /// </summary>
    public interface IMail
    {
        /// <summary>The message's date, subject, addresses and ids.</summary>
        IMailEnvelope Envelope { get; }

        /// <summary>The message's header fields by name (names compare without case).</summary>
        IReadOnlyDictionary<string, string> Headers { get; }

        /// <summary>The size of the whole message as written, in bytes.</summary>
        long Size { get; }

        /// <summary>The whole message as MimeKit parses and writes it.</summary>
        MimeMessage MimeMessage { get; }
    }
}
