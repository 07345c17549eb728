/*
 * Collects the certificates and keys a message carries. Each attachment of the mail's view is read
 * whole into memory, then sorted by its lower-cased content type or file extension into one of
 * three readers: a CMS signed-data bundle, a single X.509 certificate, or an OpenPGP key block.
 * Everything found goes into one list. An attachment that fails with one of the listed parse or
 * I/O errors is skipped, so one unreadable attachment does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MailClient.Mail;
using Org.BouncyCastle.Cms;

namespace MailClient.Security
{
    /// <summary>The keys and certificates a message carries as attachments (certificate files, S/MIME signatures, OpenPGP keys).</summary>
    public static class MailCertificates
    {
        public static List<Certificate> FromMail(IMail mail)
        {
            var result = new List<Certificate>();
            foreach (Attachment attachment in new MailView(mail).Attachments)
            {
                // A null type or file name becomes an empty string, so the tests below simply fail
                // to match. Lower-casing lets "Application/PKCS7-Signature" or ".CER" match too.
                string type = (attachment.ContentType ?? string.Empty).ToLowerInvariant();
                string extension = Path.GetExtension(attachment.FileName ?? string.Empty).ToLowerInvariant();
                byte[] data;
                using (Stream stream = attachment.ContentStream)
                using (var copy = new MemoryStream())
                {
                    // The bytes are copied out so the attachment stream is closed before parsing,
                    // and the same array can go to any of the three readers.
                    stream.CopyTo(copy);
                    data = copy.ToArray();
                }
                try
                {
                    // The CMS test comes first, so an attachment whose type contains
                    // "pkcs7-signature" is read as signed data even if its extension is ".cer".
                    if (type.Contains("pkcs7-signature") || extension == ".p7s" || extension == ".p7b" || extension == ".p7c")
                    {
                        var signed = new CmsSignedData(data);
                        // A null selector matches every certificate in the bundle; each one is
                        // re-encoded and read again as a .NET certificate.
                        foreach (Org.BouncyCastle.X509.X509Certificate certificate in signed.GetCertificates().EnumerateMatches(null))
                            result.Add(Certificate.FromX509(new X509Certificate2(certificate.GetEncoded())));
                    }
                    else if (type == "application/pkix-cert" || type == "application/x-x509-ca-cert" || type == "application/x-x509-user-cert" || extension == ".cer" || extension == ".crt" || extension == ".der")
                        result.Add(Certificate.FromX509(new X509Certificate2(data)));
                    else if (type == "application/pgp-keys" || extension == ".asc" || extension == ".gpg" || extension == ".pgp")
                    {
                        using (var stream = new MemoryStream(data))
                            result.AddRange(Certificate.ReadPgpKeys(stream));
                    }
                }
                catch (Exception e) when (e is CryptographicException || e is CmsException || e is IOException || e is Org.BouncyCastle.Bcpg.OpenPgp.PgpException || e is ArgumentException)
                {
                    // An attachment that holds no readable key is passed over.
                }
            }
            return result;
        }
    }
}
