using MimeKit;
using MimeKit.Cryptography;

namespace MailClient.Mail
{
    /// <summary>Tells the messages that must be decoded before they are read, and makes their decoders.</summary>
    public static class DecoderFactory
    {
        /// <summary>Whether the message is S/MIME signed or encrypted (multipart/signed with a PKCS#7 signature, or application/pkcs7-mime).</summary>
        public static bool IsDecoderNeeded(IMail mail)
        {
            MimeEntity body = mail?.MimeMessage?.Body;
            if (body is ApplicationPkcs7Mime)
                return true;
            if (body is MultipartSigned signed && signed.Count == 2)
            {
                string protocol = signed.ContentType.Parameters["protocol"] ?? string.Empty;
                return protocol.Contains("pkcs7-signature");
            }
            return false;
        }

        /// <summary>The decoder of a message that needs one.</summary>
        public static ICryptographicDecoder CreateDecoder(IMail mail, MailClient.Security.SecurityManager securityManager)
        {
            return new SMimeDecoder(mail, securityManager);
        }
    }
}
