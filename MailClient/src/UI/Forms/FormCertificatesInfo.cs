/*
 * Builds the text of a certificates window. Each certificate becomes one block: PGP ones come from
 * GetPgpInfo, others are subject, issuer, thumbprint and validity lines. Blocks are split by a
 * blank line, and an empty collection shows the no-certificates message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Resources;
using MailClient.Security;

namespace MailClient.UI.Forms
{
    /// <summary>The certificates and keys of a message: for each its subject, issuer, fingerprint and validity.</summary>
    public class FormCertificatesInfo : FormPgpInfoBase
    {
        /// <summary>
        /// certificates must not be null, since its Count is read while the base arguments are
        /// built.
        /// </summary>
        public FormCertificatesInfo(IReadOnlyCollection<Certificate> certificates)
            : base(Security_base.Certificates, certificates.Count == 0 ? Security_base.NoCertificates
                : string.Join(Environment.NewLine + Environment.NewLine, certificates.Select(Describe)))
        {
        }

        private static string Describe(Certificate certificate)
        {
            if (certificate.IsPgp)
                return certificate.GetPgpInfo();
            // The dates use the current culture's short date pattern ("d").
            return string.Join(Environment.NewLine,
                Security_base.UserID + ": " + certificate.X509.Subject,
                Security_base.Issuer + ": " + certificate.X509.Issuer,
                Security_base.Fingerprint + ": " + certificate.X509.Thumbprint,
                Security_base.Created + ": " + certificate.X509.NotBefore.ToString("d"),
                Security_base.Expires + ": " + certificate.X509.NotAfter.ToString("d"));
        }
    }
}
