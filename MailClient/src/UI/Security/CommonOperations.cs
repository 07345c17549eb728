using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Mail;
using MailClient.Security;
using MailClient.Security.Keybook.Client;
using MailClient.UI.Forms;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.UI.Security
{
    /// <summary>What the user does with keys: export them, send them, put them on the keybook.</summary>
    public static class CommonOperations
    {
        /// <summary>Saves the armored public key to a file the user picks.</summary>
        public static void ExportPublicKey(IWin32Window owner, Certificate certificate)
        {
            SaveKey(owner, certificate, certificate.ExportArmoredPublicKey());
        }

        /// <summary>
        /// Saves the armored key pair to a file the user picks; first, unless told to skip it, the
        /// user must give the passphrase that unlocks the private key.
        /// </summary>
        public static void ExportPgpPrivateKey(IWin32Window owner, Certificate certificate, bool skipPassphraseCheck)
        {
            if (!skipPassphraseCheck && Program.SecurityManager.UnlockPrivateKey(certificate, true) == null)
                return;
            SaveKey(owner, certificate, certificate.ExportArmoredKeyPair());
        }

        private static void SaveKey(IWin32Window owner, Certificate certificate, string armored)
        {
            using var dialog = new SaveFileDialog
            {
                Filter = Resources.UI.Security.PgpKeyFiles,
                FileName = certificate.KeyId.ToString("X16") + ".asc",
                OverwritePrompt = true
            };
            if (dialog.ShowDialog(owner) == DialogResult.OK)
                File.WriteAllText(dialog.FileName, armored, Encoding.ASCII);
        }

        /// <summary>
        /// Opens a new message with the public key attached in the system's mail program (the
        /// program's own compose window is not in yet).
        /// </summary>
        public static void SendPublicKeyByEmail(Certificate certificate)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Mailim-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, certificate.KeyId.ToString("X16") + ".asc");
            File.WriteAllText(file, certificate.ExportArmoredPublicKey(), Encoding.ASCII);
            var startInfo = new ProcessStartInfo("xdg-email") { UseShellExecute = false };
            startInfo.ArgumentList.Add("--subject");
            startInfo.ArgumentList.Add(string.Format(Resources.UI.Security.PublicKeyOf, certificate.FriendlyName));
            startInfo.ArgumentList.Add("--attach");
            startInfo.ArgumentList.Add(file);
            Process.Start(startInfo)?.Dispose();
        }

        /// <summary>
        /// Offers to put the public parts of the OpenPGP keys on the keybook (the KeybookServer
        /// setting's), and does it after Yes; a failure is shown.
        /// </summary>
        public static void TryUploadCertificatesToKeybook(IWin32Window owner, IEnumerable<Certificate> certificates)
        {
            var keys = certificates.Where(c => c.IsPgp).ToList();
            if (keys.Count == 0 || MessageBox.Show(owner, Resources.UI.Security.UploadToKeybookQuestion, Resources.UI.Security.Keybook, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            var client = new KeybookClient(Program.Settings.KeybookServer);
            try
            {
                foreach (var key in keys)
                    client.Upload(key.ExportArmoredPublicKey());
            }
            catch (Exception e) when (e is System.Net.Http.HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                MessageBox.Show(owner, string.Format(Resources.UI.Security.KeybookUploadFailed, e.Message), Resources.UI.Security.Keybook, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The message decoded (its S/MIME or OpenPGP signature checked and taken off, or it
        /// decrypted); the message itself when it can't be decoded (its passphrase not given, or
        /// wrong three times). An OpenPGP key's passphrase is asked of uiInteraction when
        /// interactive (on the calling thread, where its dialog opens), else of passphraseSource,
        /// which doesn't ask the user, in the background.
        /// </summary>
        public static Task<IMail> CreateDecoderWithCallbacksAsync(IMail mail, SecurityManager securityManager, IPassphraseSourceUIInteraction passphraseSource, IPassphraseSourceUIInteraction uiInteraction, bool interactive)
        {
            IMail decode()
            {
                try
                {
                    return DecoderFactory.CreateDecoder(mail, securityManager, interactive ? uiInteraction : passphraseSource, interactive);
                }
                catch (Exception e) when (e is Org.BouncyCastle.Cms.CmsException || e is MimeKit.Cryptography.PrivateKeyNotFoundException || e is FormatException || e is NotSupportedException
                    || e is OperationCanceledException || e is UnauthorizedAccessException || e is Org.BouncyCastle.Bcpg.OpenPgp.PgpException)
                {
                    return mail;
                }
            }
            return interactive ? Task.FromResult(decode()) : Task.Run(decode);
        }

        /// <summary>Keeps the certificates of the message's signers; how many were put in the store is shown.</summary>
        public static void AddCertificateFromSignatureToStore(SignatureInfo signature, IWin32Window owner)
        {
            if (signature != null)
                AddToStore(owner, signature.Certificates);
        }

        /// <summary>Keeps the certificates and keys the message carries as attachments.</summary>
        public static void AddCertificateToStore(IMail mail, IWin32Window owner)
        {
            AddToStore(owner, MailCertificates.FromMail(mail));
        }

        /// <summary>Shows the certificates of the message's signers.</summary>
        public static void ViewCertificates(IWin32Window owner, SignatureInfo signature)
        {
            using (var form = new FormCertificatesInfo(signature?.Certificates ?? new List<Certificate>()))
                form.ShowDialog(owner);
        }

        /// <summary>Shows the certificates and keys the message carries as attachments.</summary>
        public static void ViewCertificates(IWin32Window owner, IMail mail)
        {
            using (var form = new FormCertificatesInfo(MailCertificates.FromMail(mail)))
                form.ShowDialog(owner);
        }

        private static void AddToStore(IWin32Window owner, IReadOnlyCollection<Certificate> certificates)
        {
            foreach (Certificate certificate in certificates)
                Program.SecurityManager.AddCertificate(certificate);
            MessageBox.Show(owner, string.Format(Resources.UI.Security.CertificatesImported, certificates.Count), Resources.UI_base.SMimeKeyImport, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
