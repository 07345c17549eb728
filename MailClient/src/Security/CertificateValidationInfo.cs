using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace MailClient.Security
{
    /// <summary>
    /// A server certificate that was refused: the host, the certificate and what was wrong with it.
    /// </summary>
    public class CertificateValidationInfo
    {
        public CertificateValidationInfo(string host, X509Certificate2 certificate, SslPolicyErrors sslPolicyErrors)
        {
            Host = host;
            Certificate = certificate;
            SslPolicyErrors = sslPolicyErrors;
        }

        public string Host { get; }

        public X509Certificate2 Certificate { get; }

        public SslPolicyErrors SslPolicyErrors { get; }
    }
}
