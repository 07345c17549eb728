using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MailClient.Mail
{
    /// <summary>
    /// The fields of a mailto: link (RFC 6068): the addresses before "?" and the header fields
    /// after it (to, cc, bcc, subject, body, in-reply-to). A link that is not well formed (a bad
    /// %-escape, a field without "=") throws UriFormatException.
    /// </summary>
    public class MailtoUriParser
    {
        /// <param name="mailto">The link, with or without its "mailto:" scheme.</param>
        public MailtoUriParser(string mailto)
        {
            string text = (mailto ?? string.Empty).Trim();
            if (text.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                text = text.Substring(7);
            int query = text.IndexOf('?');
            string addresses = query < 0 ? text : text.Substring(0, query);
            AddAddresses(To, addresses);
            if (query < 0)
                return;
            foreach (string field in text.Substring(query + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = field.IndexOf('=');
                if (equals <= 0)
                    throw new UriFormatException("Invalid mailto header field: " + field);
                string name = Decode(field.Substring(0, equals));
                string value = field.Substring(equals + 1);
                switch (name.ToLowerInvariant())
                {
                    case "to":
                        AddAddresses(To, value);
                        break;
                    case "cc":
                        AddAddresses(CC, value);
                        break;
                    case "bcc":
                        AddAddresses(BCC, value);
                        break;
                    case "subject":
                        Subject = Decode(value);
                        break;
                    case "body":
                        Body = Decode(value);
                        break;
                    case "in-reply-to":
                        InReplyTo.AddRange(Decode(value).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
                        break;
                }
            }
        }

        public List<string> To { get; } = new List<string>();

        public List<string> CC { get; } = new List<string>();

        public List<string> BCC { get; } = new List<string>();

        /// <summary>The ids the new message replies to (as written, with their angle brackets).</summary>
        public List<string> InReplyTo { get; } = new List<string>();

        public string Subject { get; private set; }

        public string Body { get; private set; } = string.Empty;

        /// <summary>The To addresses that are valid mail addresses.</summary>
        public List<MailAddress> GetValidToAddresses()
        {
            var result = new List<MailAddress>();
            foreach (string to in To)
            {
                if (MailAddress.TryCreate(to, out MailAddress address))
                    result.Add(address);
            }
            return result;
        }

        private static void AddAddresses(List<string> list, string encoded)
        {
            list.AddRange(Decode(encoded).Split(',').Select(a => a.Trim()).Where(a => a.Length > 0));
        }

        /// <summary>Undoes the %-escapes (of UTF-8 bytes); throws UriFormatException for a bad one.</summary>
        private static string Decode(string text)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '%')
                {
                    if (i + 2 >= text.Length || !Uri.IsHexDigit(text[i + 1]) || !Uri.IsHexDigit(text[i + 2]))
                        throw new UriFormatException("Invalid escape in mailto link: " + text);
                    bytes.Add((byte)Convert.ToInt32(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
