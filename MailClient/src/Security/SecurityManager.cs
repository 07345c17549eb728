using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Bcpg.OpenPgp;

namespace MailClient.Security
{
    /// <summary>
    /// The keys and certificates the program knows, kept in the data folder's Keys folder: each
    /// OpenPGP key as &lt;key id&gt;.asc (armored, its secret keys after its public ones), each S/MIME
    /// certificate as &lt;thumbprint&gt;.cer.
    /// </summary>
    public class SecurityManager
    {
        private readonly string folder;
        private readonly List<Certificate> certificates = new List<Certificate>();

        public SecurityManager(string dataLocation, IPassphraseSourceUIInteraction passphraseSource)
        {
            folder = Path.Combine(dataLocation, "Keys");
            PassphraseSource = passphraseSource;
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.asc"))
                using (var stream = File.OpenRead(file))
                    certificates.AddRange(Certificate.ReadPgpKeys(stream));
            foreach (string file in Directory.GetFiles(folder, "*.cer"))
                certificates.Add(Certificate.FromX509(new X509Certificate2(File.ReadAllBytes(file))));
        }

        /// <summary>The program's security manager (the one Program.Initialize makes).</summary>
        public static SecurityManager Instance => Program.SecurityManager;

        /// <summary>The actions the user is permitted to take.</summary>
        public UserAction PermittedActions { get; set; } = UserAction.PrimaryActions;

        /// <summary>Whether the user is permitted all of the actions.</summary>
        public bool CheckUserPermissions(UserAction actions)
        {
            return (PermittedActions & actions) == actions;
        }

        /// <summary>Asks the user for the passphrases of private keys.</summary>
        public IPassphraseSourceUIInteraction PassphraseSource { get; }

        public IReadOnlyList<Certificate> Certificates => certificates;

        /// <summary>The OpenPGP key of the id (or with a subkey of it); null without one.</summary>
        public Certificate FindPgpCertificateByKeyId(long keyId, PgpCertificateFindOptions options)
        {
            return certificates.Where(c => c.IsPgp).FirstOrDefault(c => c.KeyId == keyId ||
                (options & PgpCertificateFindOptions.IncludeSubkeys) != 0 && c.PgpPublicKeyList.Any(k => k.KeyId == keyId));
        }

        public IEnumerable<Certificate> FindCertificateByIssuerAndSerial(string issuerName, string serialNumber)
        {
            return certificates.Where(c => !c.IsPgp && c.IssuerName == issuerName && string.Equals(c.X509.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Keeps the certificate; one of the same key is replaced (its private part kept).</summary>
        public void AddCertificate(Certificate certificate)
        {
            Directory.CreateDirectory(folder);
            if (certificate.IsPgp)
            {
                var existing = FindPgpCertificateByKeyId(certificate.KeyId, PgpCertificateFindOptions.None);
                if (existing != null)
                {
                    certificates.Remove(existing);
                    if (!certificate.HasPrivateKey && existing.HasPrivateKey)
                        certificate = Certificate.FromPgp(certificate.PgpPublicKeyRing, existing.PgpSecretKeyRing);
                }
                certificates.Add(certificate);
                File.WriteAllText(Path.Combine(folder, certificate.KeyId.ToString("X16") + ".asc"),
                    certificate.HasPrivateKey ? certificate.ExportArmoredKeyPair() : certificate.ExportArmoredPublicKey(), Encoding.ASCII);
                return;
            }
            certificates.RemoveAll(c => !c.IsPgp && c.X509.Thumbprint == certificate.X509.Thumbprint);
            certificates.Add(certificate);
            File.WriteAllBytes(Path.Combine(folder, certificate.X509.Thumbprint + ".cer"), certificate.X509.RawData);
        }

        /// <summary>
        /// Asks for the passphrase of the key's private part until it unlocks it or the user gives
        /// none; the private key, or null.
        /// </summary>
        public PgpPrivateKey UnlockPrivateKey(Certificate certificate, bool interactive)
        {
            var secretKey = certificate.PgpSecretKeyRing?.GetSecretKey();
            if (secretKey == null)
                return null;
            string caption = null;
            while (true)
            {
                string passphrase = PassphraseSource.AskForPasswordAsync(interactive, certificate.FriendlyName, certificate.KeyId, caption).GetAwaiter().GetResult();
                if (passphrase == null)
                    return null;
                try
                {
                    return secretKey.ExtractPrivateKey(passphrase.ToCharArray());
                }
                catch (PgpException)
                {
                    caption = Resources.UI.Forms.IncorrectPassword;
                }
            }
        }
    }
}
