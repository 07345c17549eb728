using MimeKit;
using MimeKit.Cryptography;

namespace MailClient.Mail
{
    /// <summary>Tells the messages that must be decoded before they are read, and makes their decoders.</summary>
    public static class DecoderFactory
    {
        /// <summary>
        /// Whether the message is signed or encrypted: S/MIME (multipart/signed with a PKCS#7
        /// signature, or application/pkcs7-mime) or PGP/MIME (multipart/signed with an OpenPGP
        /// signature, or multipart/encrypted).
        /// </summary>
        public static bool IsDecoderNeeded(IMail mail)
        {
            MimeEntity body = mail?.MimeMessage?.Body;
            if (body is ApplicationPkcs7Mime || body is MultipartEncrypted)
                return true;
            if (body is MultipartSigned signed && signed.Count == 2)
            {
                string protocol = signed.ContentType.Parameters["protocol"] ?? string.Empty;
                return protocol.Contains("pkcs7-signature") || protocol.Contains("pgp-signature");
            }
            return false;
        }

        /// <summary>The decoder of a message that needs one; the passphrase of an OpenPGP private key is asked of the source (interactive: it may ask the user).</summary>
        public static ICryptographicDecoder CreateDecoder(IMail mail, MailClient.Security.SecurityManager securityManager, MailClient.Security.IPassphraseSourceUIInteraction passphraseSource = null, bool interactive = false)
        {
            return new SMimeDecoder(mail, securityManager, passphraseSource, interactive);
        }
    }
}
