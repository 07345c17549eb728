using MailClient.Security;

namespace MailClient.Mail
{
    /// <summary>A signed or encrypted message read as its content; the message as received stays in <see cref="OriginalMail"/>.</summary>
    public interface ICryptographicDecoder : IMail
    {
        /// <summary>The message as received (signed or encrypted).</summary>
        IMail OriginalMail { get; }

        /// <summary>Its signature and encryption.</summary>
        CryptographicInfo Info { get; }

        /// <summary>Whether it was encrypted.</summary>
        bool IsEncrypted { get; }

        /// <summary>Whether it was signed.</summary>
        bool IsSigned { get; }

        /// <summary>Whether it was signed and every signature holds.</summary>
        bool SignatureValid { get; }
    }
}
