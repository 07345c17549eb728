using System.Net;

namespace MailClient.Authentication
{
    /// <summary>
    /// An OAuth 2 sign-in as network credentials: the password is the access token, sent as a
    /// Bearer token.
    /// </summary>
    public class OAuth2NetworkCredential : NetworkCredential
    {
        public OAuth2NetworkCredential(string userName, string accessToken)
            : base(userName, accessToken)
        {
        }
    }
}
