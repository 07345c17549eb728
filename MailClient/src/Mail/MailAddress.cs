using System;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>A mailbox: its address and the display name shown with it.</summary>
    public class MailAddress
    {
        /// <summary>The address that stands for "no valid address" (empty).</summary>
        public static MailAddress Invalid => new MailAddress(string.Empty, string.Empty);

        public MailAddress()
        {
        }

        public MailAddress(string address, string name = "")
        {
            Address = address ?? string.Empty;
            Name = name ?? string.Empty;
        }

        public string Address { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        /// <summary>Parses "Name &lt;address&gt;" or a bare address; text that is no address gives it as the address.</summary>
        public static MailAddress Create(string text)
        {
            return TryCreateFromDisplay(text, out MailAddress address) ? address : new MailAddress(text ?? string.Empty);
        }

        public static MailAddress Create(string name, string address)
        {
            return new MailAddress(address, name);
        }

        /// <summary>Parses one address (bare or with a display name); false for anything else.</summary>
        public static bool TryCreate(string text, out MailAddress address)
        {
            return TryCreateFromDisplay(text, out address);
        }

        /// <summary>Parses text as shown to the user ("Name &lt;address&gt;" or a bare address).</summary>
        public static bool TryCreateFromDisplay(string text, out MailAddress address)
        {
            address = null;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            if (!MailboxAddress.TryParse(ParserOptions.Default, text.Trim(), out MailboxAddress mailbox) || string.IsNullOrEmpty(mailbox.Address) || !mailbox.Address.Contains("@"))
                return false;
            address = FromMailbox(mailbox);
            return true;
        }

        internal static MailAddress FromMailbox(MailboxAddress mailbox)
        {
            return new MailAddress(mailbox.Address, mailbox.Name ?? string.Empty);
        }

        internal MailboxAddress ToMailbox()
        {
            return new MailboxAddress(Name ?? string.Empty, Address ?? string.Empty);
        }

        /// <summary>Whether both are the same mailbox (addresses compare without case; names don't count).</summary>
        public bool EqualAddress(MailAddress other)
        {
            return other != null && string.Equals(Address, other.Address, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>"Name &lt;address&gt;", or the address alone without a name.</summary>
        public string ToDisplayString() => string.IsNullOrEmpty(Name) ? Address : Name + " <" + Address + ">";

        /// <summary>The name, or the address when there is no name.</summary>
        public string ToShortString() => string.IsNullOrEmpty(Name) ? Address : Name;

        /// <summary>The header form: a non-ASCII name encoded as RFC 2047 words.</summary>
        public string ToEncodedString() => ToMailbox().ToString(true);

        public override string ToString() => ToDisplayString();
    }
}
