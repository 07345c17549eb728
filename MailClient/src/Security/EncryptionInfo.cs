using System.Collections.Generic;
using System.Linq;

namespace MailClient.Security
{
    /// <summary>Who a message was encrypted for: each recipient's certificate as the message names it (issuer and serial number).</summary>
    public class EncryptionInfo
    {
        public EncryptionInfo(IEnumerable<string> recipients)
        {
            Recipients = (recipients ?? Enumerable.Empty<string>()).ToList();
        }

        public IReadOnlyList<string> Recipients { get; }
    }
}
