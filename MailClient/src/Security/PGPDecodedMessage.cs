using System.Collections.Generic;
using System.Linq;

namespace MailClient.Security
{
    /// <summary>
    /// What reading an OpenPGP block of a message found: its text, who signed it and whether the
    /// signature holds, and the keys it was encrypted for.
    /// </summary>
    public class PGPDecodedMessage
    {
        public PGPDecodedMessage(string text, long? signerKeyId, bool signatureValid, IEnumerable<long> recipientKeyIds)
        {
            Text = text;
            SignerKeyId = signerKeyId;
            SignatureValid = signatureValid;
            RecipientKeyIds = (recipientKeyIds ?? Enumerable.Empty<long>()).ToList();
        }

        public string Text { get; }

        /// <summary>The key that signed it; null when it is not signed.</summary>
        public long? SignerKeyId { get; }

        public bool SignatureValid { get; }

        public IReadOnlyList<long> RecipientKeyIds { get; }
    }
}
