namespace MailClient.Security
{
    /// <summary>What decoding a message found: its signature (null when it was not signed) and its encryption (null when it was not encrypted).</summary>
    public class CryptographicInfo
    {
        public CryptographicInfo(SignatureInfo signature, EncryptionInfo encryption)
        {
            Signature = signature;
            Encryption = encryption;
        }

        public SignatureInfo Signature { get; }

        public EncryptionInfo Encryption { get; }
    }
}
