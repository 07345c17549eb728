/*
 * Builds the text of the signature dialog for OpenPGP or S/MIME and passes it to FormPgpInfoBase
 * to show. For S/MIME, each signer certificate gets a SignedBy line, and the validity line comes
 * last.
 */
using System;
using System.Linq;
using MailClient.Resources;
using MailClient.Security;

namespace MailClient.UI.Forms
{
    /// <summary>Who signed an OpenPGP message, whether the signature holds and whether the key is the sender's.</summary>
    public class FormSignatureInfo : FormPgpInfoBase
    {
        public FormSignatureInfo(PGPDecodedMessage message, string senderAddress)
            : base(Security_base.SignatureInformation, Describe(message, senderAddress))
        {
        }

        /// <summary>Who signed an S/MIME message (its signers' certificates) and whether the signature holds.</summary>
        public FormSignatureInfo(SignatureInfo signature)
            : base(Security_base.SignatureInformation, signature == null ? Security_base.NotSigned
                : string.Join(Environment.NewLine, signature.Certificates.Select(c => string.Format(Security_base.SignedBy, c.FriendlyIdentification))
                    .Concat(new[] { signature.IsValid ? Security_base.SignatureValid : Security_base.SignatureInvalid })))
        {
        }

        private static string Describe(PGPDecodedMessage message, string senderAddress)
        {
            // A message without a signer key id counts as unsigned.
            if (message.SignerKeyId is not long keyId)
                return Security_base.NotSigned;
            var lines = new[] { string.Format(Security_base.SignedBy, DescribeKey(keyId)), message.SignatureValid ? Security_base.SignatureValid : Security_base.SignatureInvalid }.ToList();
            // DescribeKey gives only a name, so the certificate is looked up again, with subkeys,
            // to read its e-mail addresses.
            var certificate = Program.SecurityManager?.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.IncludeSubkeys);
            // The sender line appears only when the certificate is known and a sender address was
            // given. The address is compared, ignoring case, with each of the certificate's
            // e-mails.
            if (certificate != null && !string.IsNullOrEmpty(senderAddress))
                lines.Add(string.Format(certificate.Emails.Any(e => e.Equals(senderAddress, StringComparison.OrdinalIgnoreCase)) ? Security_base.SignerMatchesSender : Security_base.SignerDoesNotMatchSender, senderAddress));
            // The lines come out in this order: signer, then valid or invalid, then the optional
            // sender match.
            return string.Join(Environment.NewLine, lines);
        }
    }
}
