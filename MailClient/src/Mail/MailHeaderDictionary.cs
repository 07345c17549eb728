using System;
using System.Collections.Generic;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace MailClient.Mail
{
    /// <summary>Header fields by name (names compare without case); values as they are written in the message.</summary>
    public class MailHeaderDictionary : Dictionary<string, string>
    {
        public MailHeaderDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>The message's fields; of a repeated field the first one.</summary>
        public static MailHeaderDictionary FromMimeMessage(MimeMessage message)
        {
            var result = new MailHeaderDictionary();
            foreach (Header header in message.Headers)
            {
                if (!result.ContainsKey(header.Field))
                    result[header.Field] = header.Value;
            }
            return result;
        }

        /// <summary>The text as RFC 2047 encoded words (UTF-8) where it isn't plain ASCII.</summary>
        public static string EncodeRfc2047Value(string value)
        {
            return Encoding.ASCII.GetString(Rfc2047.EncodeText(Encoding.UTF8, value ?? string.Empty));
        }

        /// <summary>The text of a header value whose RFC 2047 encoded words are decoded.</summary>
        public static string DecodeRfc2047Value(string value)
        {
            return Rfc2047.DecodeText(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }
    }
}
