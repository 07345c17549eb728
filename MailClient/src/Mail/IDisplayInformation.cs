using System.IO;

namespace MailClient.Mail
{
    /// <summary>What to show of a message: its body text with the type (and charset) it has.</summary>
    public interface IDisplayInformation
    {
        /// <summary>The Content-Type value ("text/html; charset=utf-8").</summary>
        string ContentType { get; }

        /// <summary>The body's content, decoded from its transfer encoding; a new stream each time.</summary>
        Stream ContentStream { get; }
    }
}
