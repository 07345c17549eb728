using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MailClient.Resources;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;

namespace MailClient.Security
{
    /// <summary>
    /// A key of the user or of a correspondent: an OpenPGP key (its public key ring, and its secret
    /// key ring when the private part is there) or an S/MIME certificate.
    /// </summary>
    public class Certificate
    {
        private Certificate(PgpPublicKeyRing publicKeyRing, PgpSecretKeyRing secretKeyRing, X509Certificate2 x509)
        {
            PgpPublicKeyRing = publicKeyRing;
            PgpSecretKeyRing = secretKeyRing;
            X509 = x509;
        }

        public PgpPublicKeyRing PgpPublicKeyRing { get; }

        public PgpSecretKeyRing PgpSecretKeyRing { get; }

        public X509Certificate2 X509 { get; }

        public bool IsPgp => PgpPublicKeyRing != null;

        public bool HasPrivateKey => IsPgp ? PgpSecretKeyRing != null : X509.HasPrivateKey;

        public IEnumerable<PgpPublicKey> PgpPublicKeyList => PgpPublicKeyRing?.GetPublicKeys();

        public IEnumerable<PgpSecretKey> PgpSecretKeyList => PgpSecretKeyRing?.GetSecretKeys();

        /// <summary>The OpenPGP master key's id.</summary>
        public long KeyId => PgpPublicKeyRing.GetPublicKey().KeyId;

        public IEnumerable<string> UserIds => IsPgp ? PgpPublicKeyRing.GetPublicKey().GetUserIds() : new[] { X509.Subject };

        /// <summary>The e-mail addresses of the user ids ("Ann &lt;ann@example.org&gt;"), or of the certificate.</summary>
        public IEnumerable<string> Emails => IsPgp
            ? UserIds.Select(id => id.Contains("<") && id.EndsWith(">") ? id.Substring(id.LastIndexOf('<') + 1).TrimEnd('>') : id.Contains("@") ? id : null).Where(e => e != null)
            : new[] { X509.GetNameInfo(X509NameType.EmailName, false) }.Where(e => !string.IsNullOrEmpty(e));

        public string FriendlyName => IsPgp ? UserIds.FirstOrDefault() ?? KeyId.ToString("X16") : X509.GetNameInfo(X509NameType.SimpleName, false);

        /// <summary>The certificate's subject's name (its common name), or the OpenPGP key's first user id.</summary>
        public string FriendlySubjectName => IsPgp ? FriendlyName : X509.GetNameInfo(X509NameType.SimpleName, false) ?? X509.Subject;

        /// <summary>How the user tells the key: its name with the OpenPGP key id, or with the certificate's issuer.</summary>
        public string FriendlyIdentification => IsPgp ? FriendlyName + " (" + KeyId.ToString("X16") + ")" : FriendlySubjectName + " (" + X509.GetNameInfo(X509NameType.SimpleName, true) + ")";

        public string IssuerName => X509?.Issuer;

        public IEnumerable<string> SerialNumbers => X509 == null ? Enumerable.Empty<string>() : new[] { X509.SerialNumber };

        public static Certificate FromPgp(PgpPublicKeyRing publicKeyRing, PgpSecretKeyRing secretKeyRing = null)
        {
            return new Certificate(publicKeyRing, secretKeyRing, null);
        }

        public static Certificate FromX509(X509Certificate2 certificate)
        {
            return new Certificate(null, null, certificate);
        }

        /// <summary>
        /// The OpenPGP keys of armored or binary key data; a secret key ring comes with the public
        /// key ring of its key (its own public keys when there is no separate one).
        /// </summary>
        public static List<Certificate> ReadPgpKeys(Stream stream)
        {
            var publicRings = new List<PgpPublicKeyRing>();
            var secretRings = new List<PgpSecretKeyRing>();
            using var decoder = PgpUtilities.GetDecoderStream(stream);
            // Armored data may hold several blocks one after the other.
            while (true)
            {
                var factory = new PgpObjectFactory(decoder);
                var items = new List<PgpObject>();
                for (PgpObject item; (item = factory.NextPgpObject()) != null;)
                    items.Add(item);
                if (items.Count == 0)
                    break;
                publicRings.AddRange(items.OfType<PgpPublicKeyRing>());
                secretRings.AddRange(items.OfType<PgpSecretKeyRing>());
                if (decoder is not ArmoredInputStream armored || armored.IsEndOfStream())
                    break;
            }
            var result = publicRings.Select(p => FromPgp(p, secretRings.FirstOrDefault(s => s.GetPublicKey().KeyId == p.GetPublicKey().KeyId))).ToList();
            foreach (var secret in secretRings.Where(s => publicRings.All(p => p.GetPublicKey().KeyId != s.GetPublicKey().KeyId)))
                result.Add(FromPgp(new PgpPublicKeyRing(secret.GetPublicKeys().SelectMany(k => k.GetEncoded()).ToArray()), secret));
            return result;
        }

        /// <summary>The OpenPGP keys of armored or binary key data (as <see cref="ReadPgpKeys"/>).</summary>
        public static List<Certificate> ManyFromPGP(Stream stream) => ReadPgpKeys(stream);

        /// <summary>The public key ring, ASCII armored.</summary>
        public string ExportArmoredPublicKey() => Armor(PgpPublicKeyRing.GetEncoded());

        /// <summary>The public and secret key rings, ASCII armored one after the other (the secret keys as protected as they are).</summary>
        public string ExportArmoredKeyPair() => ExportArmoredPublicKey() + Armor(PgpSecretKeyRing.GetEncoded());

        private static string Armor(byte[] data)
        {
            using var memory = new MemoryStream();
            using (var armored = new ArmoredOutputStream(memory))
                armored.Write(data, 0, data.Length);
            return Encoding.ASCII.GetString(memory.ToArray());
        }

        /// <summary>The OpenPGP key's user ids, key id, fingerprint, dates, algorithm and private part, a line each.</summary>
        public string GetPgpInfo()
        {
            var key = PgpPublicKeyRing.GetPublicKey();
            var text = new StringBuilder();
            foreach (var userId in key.GetUserIds())
                text.AppendLine($"{Security_base.UserID}: {userId}");
            text.AppendLine($"{Security_base.KeyID}: {key.KeyId:X16}");
            text.AppendLine($"{Security_base.Fingerprint}: {BitConverter.ToString(key.GetFingerprint()).Replace("-", " ")}");
            text.AppendLine($"{Security_base.Created}: {key.CreationTime.ToLocalTime():g}");
            long valid = key.GetValidSeconds();
            text.AppendLine($"{Security_base.Expires}: {(valid == 0 ? Security_base.Never : key.CreationTime.AddSeconds(valid).ToLocalTime().ToString("g"))}");
            text.AppendLine($"{Security_base.Algorithm}: {key.Algorithm} ({key.BitStrength} bits)");
            text.Append($"{Security_base.PrivateKey}: {(HasPrivateKey ? Security_base.Yes : Security_base.No)}");
            return text.ToString();
        }
    }
}
