using System.Collections.Generic;

namespace MailClient.Mail
{
    /// <summary>
    /// A mail message.
    /// </summary>
    public interface IMail
    {
        /// <summary>The message's header fields by name (names compare without case).</summary>
        IReadOnlyDictionary<string, string> Headers { get; }
    }
}
