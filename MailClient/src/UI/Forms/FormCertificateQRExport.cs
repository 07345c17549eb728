using System.Collections.Generic;
using System.Linq;
using MailClient.Security;

namespace MailClient.UI.Forms
{
    /// <summary>The keys as a QR code: their public parts, or the key pairs.</summary>
    public class FormCertificateQRExport : FormQRExport
    {
        public FormCertificateQRExport(List<Certificate> certificates, bool exportKeyPairs)
        {
            Text = string.Join(", ", certificates.Select(c => c.FriendlyName));
            Load += (sender, e) => ShowCode(string.Concat(certificates.Select(c => exportKeyPairs && c.HasPrivateKey ? c.ExportArmoredKeyPair() : c.ExportArmoredPublicKey())));
        }
    }
}
