using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MailClient.Mail
{
    /// <summary>Reads the mailing list header fields of a message (List-Unsubscribe, RFC 2369; List-Id, RFC 2919).</summary>
    public static class ListUnsubscribeHelper
    {
        /// <summary>
        /// The first address of List-Unsubscribe the program can use (mailto, http or https).
        /// leaveMode tells a group of googlegroups.com, which one leaves rather than unsubscribes from.
        /// </summary>
        public static bool TryGetListUnsubscribeUri(IReadOnlyDictionary<string, string> headers, out Uri uri, out bool leaveMode)
        {
            uri = null;
            leaveMode = false;
            if (headers == null || !headers.TryGetValue("List-Unsubscribe", out string value) || string.IsNullOrWhiteSpace(value))
                return false;
            foreach (Match match in Regex.Matches(value, @"<([^>]+)>"))
            {
                if (Uri.TryCreate(match.Groups[1].Value.Trim(), UriKind.Absolute, out Uri candidate)
                    && (candidate.Scheme == Uri.UriSchemeMailto || candidate.Scheme == Uri.UriSchemeHttp || candidate.Scheme == Uri.UriSchemeHttps))
                {
                    uri = candidate;
                    leaveMode = TryGetListId(headers, out ListId listId) && listId.Id.EndsWith(".googlegroups.com", StringComparison.OrdinalIgnoreCase);
                    return true;
                }
            }
            return false;
        }

        /// <summary>The message's List-Id.</summary>
        public static bool TryGetListId(IReadOnlyDictionary<string, string> headers, out ListId listId)
        {
            listId = null;
            if (headers == null || !headers.TryGetValue("List-Id", out string value))
                return false;
            listId = ListId.Parse(value);
            return listId != null;
        }
    }
}
