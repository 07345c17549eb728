using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MailClient.Accounts
{
    /// <summary>
    /// What an OAuth sign-in hands back on its redirect URI: the authorization code and the state
    /// the request was sent with.
    /// </summary>
    public class OAuthResult
    {
        private OAuthResult(string code, string state)
        {
            Code = code;
            State = state;
        }

        public string Code { get; }

        /// <summary>The state parameter of the sign-in request, given back unchanged; null when none.</summary>
        public string State { get; }

        /// <summary>
        /// Reads the parameters of the redirect's query and fragment. Fails when the sign-in
        /// ended with an error (the provider's error, and its description, go to the trace) or
        /// gave no code.
        /// </summary>
        public static bool TryParse(Uri uri, out OAuthResult result)
        {
            result = null;
            var parameters = new Dictionary<string, string>();
            foreach (var part in (uri.Query.TrimStart('?') + "&" + uri.Fragment.TrimStart('#')).Split('&'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0)
                    parameters[Unescape(part.Substring(0, equals))] = Unescape(part.Substring(equals + 1));
            }

            if (parameters.TryGetValue("error", out var error))
            {
                parameters.TryGetValue("error_description", out var description);
                Trace.WriteLine("OAuth sign-in failed: " + error + (description != null ? " (" + description + ")" : ""));
                return false;
            }
            if (!parameters.TryGetValue("code", out var code) || code.Length == 0)
                return false;
            parameters.TryGetValue("state", out var state);
            result = new OAuthResult(code, state);
            return true;
        }

        private static string Unescape(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));
    }
}
