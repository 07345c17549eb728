using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MailClient.Security;
using MailClient.Security.Keybook.Client;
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
    }
}
