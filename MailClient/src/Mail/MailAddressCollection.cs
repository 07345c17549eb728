using System.Collections.Generic;
using System.Linq;
using MimeKit;

namespace MailClient.Mail
{
    /// <summary>The addresses of one header field (To, Cc, ...).</summary>
    public class MailAddressCollection : List<MailAddress>
    {
        public MailAddressCollection()
        {
        }

        public MailAddressCollection(IEnumerable<MailAddress> addresses) : base(addresses ?? Enumerable.Empty<MailAddress>())
        {
        }

        /// <summary>Parses a list of addresses as the user writes them (comma or semicolon separated).</summary>
        public static MailAddressCollection FromDisplay(string text)
        {
            var result = new MailAddressCollection();
            if (string.IsNullOrWhiteSpace(text))
                return result;
            if (InternetAddressList.TryParse(ParserOptions.Default, text.Replace(';', ','), out InternetAddressList list))
            {
                result.AddRange(list.Mailboxes.Select(MailAddress.FromMailbox));
                return result;
            }
            foreach (string part in text.Split(',', ';'))
            {
                if (MailAddress.TryCreateFromDisplay(part, out MailAddress address))
                    result.Add(address);
            }
            return result;
        }

        internal static MailAddressCollection FromList(InternetAddressList list)
        {
            return new MailAddressCollection(list.Mailboxes.Select(MailAddress.FromMailbox));
        }

        /// <summary>The addresses as shown to the user, separated by ", ".</summary>
        public string ToDisplayString() => string.Join(", ", this.Select(a => a.ToDisplayString()));

        /// <summary>The addresses' names (or addresses without a name), separated by ", ".</summary>
        public string ToShortString() => string.Join(", ", this.Select(a => a.ToShortString()));

        public override string ToString() => ToDisplayString();
    }
}
