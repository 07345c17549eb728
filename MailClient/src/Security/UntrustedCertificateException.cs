using System;
using System.Net.Http;

namespace MailClient.Security
{
    /// <summary>
    /// A request failed because the server's certificate was not trusted.
    /// </summary>
    public class UntrustedCertificateException : HttpRequestException
    {
        public UntrustedCertificateException(string message, CertificateValidationInfo validationInfo, Exception innerException)
            : base(message, innerException)
        {
            ValidationInfo = validationInfo;
        }

        public CertificateValidationInfo ValidationInfo { get; }
    }
}
