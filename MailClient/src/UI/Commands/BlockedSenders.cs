using MailClient.Storage.Application.Mail;

namespace MailClient.UI.Commands
{
    /// <summary>How a message's sender is named in the list of blocked senders.</summary>
    internal static class BlockedSenders
    {
        /// <summary>The sender's address (lower case), or with domain its domain ("@example.com"); null without a sender.</summary>
        public static string Entry(MailItem mail, bool domain)
        {
            string address = mail.Envelope.From?.Address;
            if (string.IsNullOrEmpty(address))
                return null;
            address = address.ToLowerInvariant();
            int at = address.LastIndexOf('@');
            return domain && at >= 0 ? address.Substring(at) : address;
        }
    }
}
