using System.Collections.Generic;
using System.Linq;
using MailClient.Security;
using MimeKit;
using MimeKit.Cryptography;

namespace MailClient.Mail
{
    /// <summary>
    /// An S/MIME message read through MimeKit: a signed one is checked and unwrapped, an encrypted
    /// one is decrypted with the user's certificates that hold their private key.
    /// </summary>
    public class SMimeDecoder : MimeMessageMail, ICryptographicDecoder
    {
        public SMimeDecoder(IMail originalMail, SecurityManager securityManager) : this(originalMail, Decode(originalMail.MimeMessage, securityManager))
        {
        }

        private SMimeDecoder(IMail originalMail, (MimeMessage Message, CryptographicInfo Info) decoded) : base(decoded.Message)
        {
            OriginalMail = originalMail;
            Info = decoded.Info;
        }

        public IMail OriginalMail { get; }

        public CryptographicInfo Info { get; }

        public bool IsEncrypted => Info.Encryption != null;

        public bool IsSigned => Info.Signature != null;

        public bool SignatureValid => Info.Signature?.IsValid == true;

        private static (MimeMessage, CryptographicInfo) Decode(MimeMessage original, SecurityManager securityManager)
        {
            SignatureInfo signature = null;
            EncryptionInfo encryption = null;
            MimeEntity body = original.Body;
            using (var context = new StoreSecureMimeContext())
            {
                foreach (Certificate certificate in securityManager?.Certificates.Where(c => !c.IsPgp) ?? Enumerable.Empty<Certificate>())
                    context.ImportTrusted(certificate.X509);
                for (int depth = 0; depth < 4; depth++)
                {
                    if (body is MultipartSigned multipartSigned)
                    {
                        signature = Check(multipartSigned.Verify(context));
                        body = multipartSigned[0];
                    }
                    else if (body is ApplicationPkcs7Mime pkcs7 && pkcs7.SecureMimeType == SecureMimeType.EnvelopedData)
                    {
                        var recipients = new List<string>();
                        using (var content = new System.IO.MemoryStream())
                        {
                            pkcs7.Content.DecodeTo(content);
                            content.Position = 0;
                            var envelope = new Org.BouncyCastle.Cms.CmsEnvelopedDataParser(content);
                            foreach (Org.BouncyCastle.Cms.RecipientInformation recipient in envelope.GetRecipientInfos().GetRecipients())
                                recipients.Add(recipient.RecipientID.Issuer + ", " + recipient.RecipientID.SerialNumber?.ToString(16));
                        }
                        encryption = new EncryptionInfo(recipients);
                        body = pkcs7.Decrypt(context);
                    }
                    else if (body is ApplicationPkcs7Mime compressed && compressed.SecureMimeType == SecureMimeType.CompressedData)
                        body = compressed.Decompress(context);
                    else if (body is ApplicationPkcs7Mime signedData && signedData.SecureMimeType == SecureMimeType.SignedData)
                    {
                        signature = Check(signedData.Verify(context, out MimeEntity content));
                        body = content;
                    }
                    else
                        break;
                }
            }
            var message = new MimeMessage(original.Headers.Where(h => h.Id != HeaderId.ContentType && h.Id != HeaderId.ContentTransferEncoding && h.Id != HeaderId.ContentDisposition && h.Id != HeaderId.MimeVersion));
            message.Body = body;
            return (message, new CryptographicInfo(signature, encryption));
        }

        /// <summary>The certificates the user keeps are the ones trusted: a signature whose chain ends in one of them holds.</summary>
        private class StoreSecureMimeContext : TemporarySecureMimeContext
        {
            private readonly HashSet<Org.BouncyCastle.Pkix.TrustAnchor> anchors = new HashSet<Org.BouncyCastle.Pkix.TrustAnchor>();

            public void ImportTrusted(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
            {
                Org.BouncyCastle.X509.X509Certificate bouncy = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(certificate);
                Import(bouncy);
                anchors.Add(new Org.BouncyCastle.Pkix.TrustAnchor(bouncy, null));
            }

            protected override ISet<Org.BouncyCastle.Pkix.TrustAnchor> GetTrustedAnchors()
            {
                var result = new HashSet<Org.BouncyCastle.Pkix.TrustAnchor>(base.GetTrustedAnchors());
                result.UnionWith(anchors);
                return result;
            }
        }

        private static SignatureInfo Check(IEnumerable<IDigitalSignature> signatures)
        {
            bool valid = true;
            var certificates = new List<Certificate>();
            foreach (IDigitalSignature signature in signatures)
            {
                try
                {
                    valid &= signature.Verify();
                }
                catch (DigitalSignatureVerifyException)
                {
                    valid = false;
                }
                if (signature.SignerCertificate is SecureMimeDigitalCertificate secure)
                    certificates.Add(Certificate.FromX509(new System.Security.Cryptography.X509Certificates.X509Certificate2(secure.Certificate.GetEncoded())));
            }
            return new SignatureInfo(certificates, valid && certificates.Count > 0);
        }
    }
}
