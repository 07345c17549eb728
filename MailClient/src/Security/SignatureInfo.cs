using System.Collections.Generic;
using System.Linq;

namespace MailClient.Security
{
    /// <summary>What checking a message's signature found: the signers' certificates and whether every signature holds.</summary>
    public class SignatureInfo
    {
        public SignatureInfo(IEnumerable<Certificate> certificates, bool isValid)
        {
            Certificates = (certificates ?? Enumerable.Empty<Certificate>()).ToList();
            IsValid = isValid;
        }

        /// <summary>The certificates of the signers that the message carries.</summary>
        public IReadOnlyList<Certificate> Certificates { get; }

        public bool IsValid { get; }
    }
}
