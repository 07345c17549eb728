/*
 * Removes up to four cryptographic layers from a message, records the last signature and
 * encryption it meets, and wraps the innermost body in a new message. Each decode builds two
 * contexts. The S/MIME one treats the user's non-PGP certificates as trust anchors; the OpenPGP
 * one uses the user's PGP keys as its key rings and asks for passphrases when a secret key needs
 * one. Check turns a set of signatures into one SignatureInfo. DecodeInline applies the same
 * contexts and checks to an armored PGP block in text.
 */
using System.Collections.Generic;
using System.Linq;
using MailClient.Security;
using MimeKit;
using MimeKit.Cryptography;
using Org.BouncyCastle.Bcpg.OpenPgp;

namespace MailClient.Mail
{
    /// <summary>
    /// An S/MIME or PGP/MIME message read through MimeKit: a signed one is checked and unwrapped,
    /// an encrypted one is decrypted with the user's certificates that hold their private key, or
    /// with the secret OpenPGP key (mostly a subkey) of the key id the message names, its
    /// passphrase asked of the passphrase source.
    /// </summary>
    public class SMimeDecoder : MimeMessageMail, ICryptographicDecoder
    {
        /// <summary>
        /// Decode runs before the base constructor, so all decryption and any passphrase prompt
        /// happen during construction. Every failure except a missing PGP secret key is thrown out
        /// of the constructor.
        /// </summary>
        public SMimeDecoder(IMail originalMail, SecurityManager securityManager, IPassphraseSourceUIInteraction passphraseSource = null, bool interactive = false)
            : this(originalMail, Decode(originalMail.MimeMessage, securityManager, passphraseSource, interactive))
        {
        }

        /// <summary>
        /// The tuple lets the message and its info both come from a single Decode call.
        /// </summary>
        private SMimeDecoder(IMail originalMail, (MimeMessage Message, CryptographicInfo Info) decoded) : base(decoded.Message)
        {
            OriginalMail = originalMail;
            Info = decoded.Info;
        }

        public IMail OriginalMail { get; }

        public CryptographicInfo Info { get; }

        public bool IsEncrypted => Info.Encryption != null;

        public bool IsSigned => Info.Signature != null;

        /// <summary>
        /// False both when the message is unsigned and when its signature fails.
        /// </summary>
        public bool SignatureValid => Info.Signature?.IsValid == true;

        private static (MimeMessage, CryptographicInfo) Decode(MimeMessage original, SecurityManager securityManager, IPassphraseSourceUIInteraction passphraseSource, bool interactive)
        {
            // Each layer overwrites these, so an inner signature replaces an outer one.
            SignatureInfo signature = null;
            EncryptionInfo encryption = null;
            MimeEntity body = original.Body;
            using (var context = new StoreSecureMimeContext())
            using (var pgp = new StoreOpenPgpContext(securityManager, passphraseSource, interactive))
            {
                // Only non-PGP certificates are imported, each also as a trust anchor; a null
                // security manager imports none.
                foreach (Certificate certificate in securityManager?.Certificates.Where(c => !c.IsPgp) ?? Enumerable.Empty<Certificate>())
                    context.ImportTrusted(certificate.X509);
                // At most four layers are removed: signed(encrypted(signed(body))) takes three
                // passes. A body still wrapped after four is left as it is.
                for (int depth = 0; depth < 4; depth++)
                {
                    if (body is MultipartSigned multipartSigned)
                    {
                        // A protocol parameter containing "pgp", such as
                        // "application/pgp-signature", selects the OpenPGP context; any other
                        // selects S/MIME. The signed content, child 0, becomes the next body.
                        signature = Check(multipartSigned.Verify(multipartSigned.ContentType.Parameters["protocol"]?.Contains("pgp") == true ? pgp : context));
                        body = multipartSigned[0];
                    }
                    else if (body is ApplicationPkcs7Mime pkcs7 && pkcs7.SecureMimeType == SecureMimeType.EnvelopedData)
                    {
                        // Recipients are read from the CMS envelope itself as issuer plus
                        // hexadecimal serial number, whichever key later decrypts it.
                        var recipients = new List<string>();
                        using (var content = new System.IO.MemoryStream())
                        {
                            // The content is decoded, which undoes base64, and rewound so the
                            // BouncyCastle parser reads the raw CMS from its start.
                            pkcs7.Content.DecodeTo(content);
                            content.Position = 0;
                            var envelope = new Org.BouncyCastle.Cms.CmsEnvelopedDataParser(content);
                            foreach (Org.BouncyCastle.Cms.RecipientInformation recipient in envelope.GetRecipientInfos().GetRecipients())
                                recipients.Add(recipient.RecipientID.Issuer + ", " + recipient.RecipientID.SerialNumber?.ToString(16));
                        }
                        encryption = new EncryptionInfo(recipients);
                        body = pkcs7.Decrypt(context);
                    }
                    else if (body is MultipartEncrypted pgpEncrypted && pgpEncrypted.Count == 2 && pgpEncrypted[1] is MimeKit.MimePart pgpData)
                    {
                        // PGP/MIME encrypted data is the second of exactly two parts; the first is
                        // the control part.
                        using (var content = new System.IO.MemoryStream())
                        {
                            pgpData.Content.DecodeTo(content);
                            // Each recipient key id is shown as the known key's friendly
                            // identification, subkeys included; otherwise it is shown as 16
                            // uppercase hexadecimal digits.
                            encryption = new EncryptionInfo(RecipientKeyIds(content.ToArray())
                                .Select(keyId => securityManager?.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.IncludeSubkeys)?.FriendlyIdentification ?? keyId.ToString("X16")));
                        }
                        DigitalSignatureCollection signatures;
                        try
                        {
                            body = pgpEncrypted.Decrypt(pgp, out signatures);
                        }
                        catch (PrivateKeyNotFoundException)
                        {
                            // No secret key of its recipients is kept: it stays encrypted, whom it is for known.
                            break;
                        }
                        // Signatures are returned only when the encrypted data was also signed.
                        if (signatures != null)
                            signature = Check(signatures);
                    }
                    else if (body is ApplicationPkcs7Mime compressed && compressed.SecureMimeType == SecureMimeType.CompressedData)
                        body = compressed.Decompress(context);
                    else if (body is ApplicationPkcs7Mime signedData && signedData.SecureMimeType == SecureMimeType.SignedData)
                    {
                        // Opaque signed data carries its content inside; Verify returns the
                        // signatures and extracts that content as the next body.
                        signature = Check(signedData.Verify(context, out MimeEntity content));
                        body = content;
                    }
                    else
                        break;
                }
            }
            // Every original header is kept except those that described the outer wrapper; the
            // unwrapped body carries its own Content-Type and related headers.
            var message = new MimeMessage(original.Headers.Where(h => h.Id != HeaderId.ContentType && h.Id != HeaderId.ContentTransferEncoding && h.Id != HeaderId.ContentDisposition && h.Id != HeaderId.MimeVersion));
            message.Body = body;
            return (message, new CryptographicInfo(signature, encryption));
        }

        /// <summary>The certificates the user keeps are the ones trusted: a signature whose chain ends in one of them holds.</summary>
        private class StoreSecureMimeContext : TemporarySecureMimeContext
        {
            /// <summary>
            /// The user's certificates as trust anchors; GetTrustedAnchors adds them to the base
            /// set.
            /// </summary>
            private readonly HashSet<Org.BouncyCastle.Pkix.TrustAnchor> anchors = new HashSet<Org.BouncyCastle.Pkix.TrustAnchor>();

            public void ImportTrusted(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
            {
                // The .NET certificate is converted to BouncyCastle form, and Import adds it to
                // the context.
                Org.BouncyCastle.X509.X509Certificate bouncy = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(certificate);
                Import(bouncy);
                anchors.Add(new Org.BouncyCastle.Pkix.TrustAnchor(bouncy, null));
            }

            protected override ISet<Org.BouncyCastle.Pkix.TrustAnchor> GetTrustedAnchors()
            {
                // The base set is copied, so the union does not change it.
                var result = new HashSet<Org.BouncyCastle.Pkix.TrustAnchor>(base.GetTrustedAnchors());
                result.UnionWith(anchors);
                return result;
            }
        }

        /// <summary>The key ids that OpenPGP encrypted data (armored or binary) names as its recipients'.</summary>
        private static IEnumerable<long> RecipientKeyIds(byte[] data)
        {
            // GetDecoderStream accepts armored or binary input. Marker packets are skipped, and
            // only a first object that is an encrypted data list yields key ids.
            var factory = new PgpObjectFactory(PgpUtilities.GetDecoderStream(new System.IO.MemoryStream(data)));
            PgpObject item;
            while ((item = factory.NextPgpObject()) is PgpMarker) { }
            // Only public-key packets give ids, so password-encrypted packets add none. ToList
            // reads the data now; any other first object gives an empty list.
            return (item as PgpEncryptedDataList)?.GetEncryptedDataObjects().OfType<PgpPublicKeyEncryptedData>().Select(d => d.KeyId).ToList() ?? new List<long>();
        }

        /// <summary>
        /// An armored OpenPGP block of a text body (inline PGP) read with the keys kept: a signed
        /// message (cleartext signature) checked, an encrypted one decrypted as a PGP/MIME mail is.
        /// </summary>
        public static PGPDecodedMessage DecodeInline(string block, SecurityManager securityManager, IPassphraseSourceUIInteraction passphraseSource, bool interactive)
        {
            using var pgp = new StoreOpenPgpContext(securityManager, passphraseSource, interactive);
            // Line endings become LF, so the searches and the split below meet only one form.
            block = block.Replace("\r\n", "\n");
            byte[] data = System.Text.Encoding.UTF8.GetBytes(block);
            DigitalSignatureCollection signatures;
            string text;
            var recipients = new List<long>();
            if (block.StartsWith("-----BEGIN PGP SIGNED MESSAGE-----"))
            {
                // The text after the armor headers, dash-escaped lines unescaped; it is signed with
                // its lines' trailing blanks left out, joined by CRLF.
                int start = block.IndexOf("\n\n") + 2, end = block.IndexOf("\n-----BEGIN PGP SIGNATURE-----");
                // A dash-escaped line "- -----X" becomes "-----X", and "abc  " becomes "abc".
                text = string.Join("\r\n", block.Substring(start, end - start).Split('\n').Select(l => (l.StartsWith("- ") ? l.Substring(2) : l).TrimEnd(' ', '\t')));
                // end + 1 skips the newline, so the signature armor runs from its BEGIN line to
                // the end of the block.
                signatures = pgp.Verify(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)), new System.IO.MemoryStream(System.Text.Encoding.ASCII.GetBytes(block.Substring(end + 1))));
            }
            else
            {
                // Recipient key ids are read from the same bytes before decryption.
                recipients.AddRange(RecipientKeyIds(data));
                using var output = new System.IO.MemoryStream();
                // Decryption writes the plaintext to output and returns signatures when the data
                // was also signed.
                signatures = pgp.DecryptTo(new System.IO.MemoryStream(data), output);
                text = System.Text.Encoding.UTF8.GetString(output.ToArray());
            }
            var signature = signatures?.FirstOrDefault();
            // The key id is that of the first signature, and only when its certificate is OpenPGP.
            // Validity is judged over all signatures; an unsigned block gives a null id and false.
            return new PGPDecodedMessage(text, (signature?.SignerCertificate as OpenPgpDigitalCertificate)?.PublicKey.KeyId, signature != null && Check(signatures).IsValid, recipients);
        }

        /// <summary>
        /// The OpenPGP keys the user keeps; the passphrase of a secret key is asked of the source,
        /// again with the caption IncorrectPassword after a wrong one (null, or Cancel, stops it).
        /// </summary>
        private class StoreOpenPgpContext : GnuPGContext
        {
            private readonly SecurityManager securityManager;
            private readonly IPassphraseSourceUIInteraction passphraseSource;
            private readonly bool interactive;
            /// <summary>
            /// Null for the first ask. After any ask it holds the IncorrectPassword caption, so
            /// every later ask on this context carries it, for any key.
            /// </summary>
            private string caption;

            // No key ring files are read: the key rings are the security manager's.
            public StoreOpenPgpContext(SecurityManager securityManager, IPassphraseSourceUIInteraction passphraseSource, bool interactive) : base(System.IO.Path.GetTempPath())
            {
                this.securityManager = securityManager;
                this.passphraseSource = passphraseSource;
                this.interactive = interactive;
                // Every PGP certificate gives a public ring; only those holding a private key add
                // a secret ring.
                var keys = securityManager?.Certificates.Where(c => c.IsPgp).ToList() ?? new List<Certificate>();
                PublicKeyRingBundle = new PgpPublicKeyRingBundle(keys.Select(c => c.PgpPublicKeyRing));
                SecretKeyRingBundle = new PgpSecretKeyRingBundle(keys.Where(c => c.HasPrivateKey).Select(c => c.PgpSecretKeyRing));
            }

            protected override string GetPasswordForKey(PgpSecretKey key)
            {
                // A secret key with no encryption gets an empty passphrase without being asked for
                // one.
                if (key.KeyEncryptionAlgorithm == Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Null)
                    return string.Empty;
                var certificate = securityManager.FindPgpCertificateByKeyId(key.KeyId, PgpCertificateFindOptions.IncludeSubkeys);
                // The asynchronous ask is waited on synchronously; with no passphrase source the
                // passphrase is null.
                string passphrase = passphraseSource?.AskForPasswordAsync(interactive, certificate?.FriendlyName, key.KeyId, caption).GetAwaiter().GetResult();
                caption = MailClient.Resources.UI.Forms.IncorrectPassword;
                return passphrase;
            }
        }

        private static SignatureInfo Check(IEnumerable<IDigitalSignature> signatures)
        {
            // valid starts true and is combined with AND, so a single failing signature, or one
            // that throws, makes the whole result invalid.
            bool valid = true;
            var certificates = new List<Certificate>();
            foreach (IDigitalSignature signature in signatures)
            {
                try
                {
                    valid &= signature.Verify();
                }
                catch (DigitalSignatureVerifyException)
                {
                    valid = false;
                }
                // Signer certificates are collected whether or not their signature verified.
                if (signature.SignerCertificate is SecureMimeDigitalCertificate secure)
                    certificates.Add(Certificate.FromX509(new System.Security.Cryptography.X509Certificates.X509Certificate2(secure.Certificate.GetEncoded())));
                else if (signature.SignerCertificate is OpenPgpDigitalCertificate openPgp)
                    certificates.Add(Certificate.FromPgp(openPgp.KeyRing));
            }
            // With no signatures, or none with a known certificate type, the result is invalid: an
            // empty collection gives valid true but a count of 0, hence false.
            return new SignatureInfo(certificates, valid && certificates.Count > 0);
        }
    }
}
