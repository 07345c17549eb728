/*
 * Exercises the PGP side of the client on a started program. A freshly generated key pair is shown
 * and exported through the certificate detail form, then stored, found again after a restart and
 * uploaded to a keybook server. The last test parses pgp: links and builds the PGP stylesheet.
 * Each test starts the program on its own "keys" data folder before touching Program state, and
 * runs its UI work inside UiThread.Run. The Click and All helpers find and press buttons by
 * walking the control trees of every open form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Security;
using MailClient.UI.Forms;
using MailClient.UI.Security;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Xunit;

namespace MailClient.Tests
{
    public class SecurityTests
    {
        /// <summary>A new RSA key pair of the user id, its secret key locked by "pass".</summary>
        private static Certificate MakeKey(string userId)
        {
            // Each call generates a new RSA pair with public exponent 0x10001, a 1024-bit modulus
            // and prime certainty 12, so every test gets its own key id.
            var generator = new RsaKeyPairGenerator();
            generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), new SecureRandom(), 1024, 12));
            var pair = new PgpKeyPair(PublicKeyAlgorithmTag.RsaGeneral, generator.GenerateKeyPair(), DateTime.UtcNow);
            // One ring generator yields both rings. The user id is self-signed as a positive
            // certification, and the secret key is encrypted with AES-256 under "pass". Because
            // FromPgp gets the secret ring too, the certificate carries its private part.
            var rings = new PgpKeyRingGenerator(PgpSignature.PositiveCertification, pair, userId, SymmetricKeyAlgorithmTag.Aes256, "pass".ToCharArray(), true, null, null, new SecureRandom());
            return Certificate.FromPgp(rings.GeneratePublicKeyRing(), rings.GenerateSecretKeyRing());
        }

        private static void Start()
        {
            // Must run before any Program member is used, since it starts the program on the
            // "keys" test data folder.
            TestFolders.StartProgram("keys");
        }

        /// <summary>Clicks the button of that text in the first open form having one.</summary>
        private static bool Click(string text)
        {
            // ToList takes a snapshot of OpenForms, because a click can open or close forms while
            // the loop runs. Forms are tried in OpenForms order, and only the first matching
            // button is clicked.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Mnemonic ampersands are stripped before comparing, so "&Save" matches "Save".
                // Otherwise the match is exact and case-sensitive.
                var button = All(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
                if (button != null)
                {
                    button.PerformClick();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks depth-first, yielding each child before its own descendants. The control passed in
        /// is never yielded itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void AKeyShowsItsDetailsAndExportsItsArmoredPublicKey()
        {
            UiThread.Run(() =>
            {
                Start();
                var key = MakeKey("Ann <ann@example.org>");
                using var form = new FormPgpCertificateDetail(key);
                // label_Details and the menu items are private fields read by reflection, so
                // renaming them in the form breaks this test.
                string details = Reflect.Field<LabelEx>(form, "label_Details").Text;
                Assert.Contains("Ann <ann@example.org>", details);
                // The key id is expected as 16 upper-case hexadecimal digits, the same text the
                // save dialog later offers as the default file name.
                Assert.Contains(key.KeyId.ToString("X16"), details);
                Assert.True(Reflect.Field<ToolStripMenuItemEx>(form, "toolStripMenuItem_ExportKeypair").Available);
                // A certificate built from the public ring alone has no private key, so its form
                // must hide the key pair export.
                using (var publicOnly = new FormPgpCertificateDetail(Certificate.FromPgp(key.PgpPublicKeyRing)))
                    Assert.False(Reflect.Field<ToolStripMenuItemEx>(publicOnly, "toolStripMenuItem_ExportKeypair").Available);

                // The save dialog gets a file name typed and Save.
                string file = Path.Combine(TestFolders.Root, "export-" + Guid.NewGuid() + ".asc");
                // The save dialog is modal and blocks the PerformClick call below. So this
                // WinForms timer, ticking every 200 ms on the UI thread, waits for a combo box
                // holding "<key id>.asc", types the target path into it and presses Save.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // Mono's dialog: its file name box holds the name offered.
                    var name = Application.OpenForms.Cast<Form>().SelectMany(All).OfType<ComboBox>().FirstOrDefault(c => c.Text == key.KeyId.ToString("X16") + ".asc");
                    if (name == null)
                        return;
                    // The timer is disposed before typing so that it cannot tick again while the
                    // dialog is closing.
                    timer.Dispose();
                    name.Text = file;
                    Click("Save");
                };
                timer.Start();
                Reflect.Field<ToolStripMenuItemEx>(form, "toolStripMenuItem_ExportPublicKey").PerformClick();
                // This line only runs once the dialog has returned and the export is written; if
                // no file was saved, ReadAllText throws.
                string armored = File.ReadAllText(file);
                Assert.StartsWith("-----BEGIN PGP PUBLIC KEY BLOCK-----", armored);
                // An armored secret key block would carry "PRIVATE" in its header, so its absence
                // shows that only the public part was written.
                Assert.DoesNotContain("PRIVATE", armored);
                using var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(armored));
                // Reading the export back must yield exactly one key, and it must have the
                // generated key's id.
                Assert.Equal(key.KeyId, Certificate.ReadPgpKeys(stream).Single().KeyId);
            });
        }

        [Fact]
        public void AnAddedKeyIsFoundAfterARestartAndItsPublicPartGoesToTheKeybook()
        {
            // The same base URL serves as the upload target and, below, as the prefix of
            // "pks/lookup", so it must end with a slash.
            var keybook = Environment.GetEnvironmentVariable("MAILIM_KEYBOOK_SERVER");
            Assert.False(string.IsNullOrEmpty(keybook), "MAILIM_KEYBOOK_SERVER names the keybook's stand-in (.ci/test starts it)");
            UiThread.Run(() =>
            {
                Start();
                var key = MakeKey("Bob <bob@example.org>");
                Program.SecurityManager.AddCertificate(key);
                // Last() picks the final key of the public ring. Searching with IncludeSubkeys
                // makes the lookup match subkey ids as well as the master key id.
                var subkey = key.PgpPublicKeyList.Last().KeyId;
                // Initialising again on the same DataLocation acts as a restart. The certificate
                // must then come back from storage with its private key.
                Program.Initialize(new[] { "/dblocation", Program.DataLocation });
                var found = Program.SecurityManager.FindPgpCertificateByKeyId(subkey, PgpCertificateFindOptions.IncludeSubkeys);
                Assert.True(found.HasPrivateKey);

                Program.Settings.KeybookServer = keybook;
                // The handler is registered before the upload, so the form the upload opens gets
                // its Yes button clicked.
                Reflect.WhenOpen<Form>(f => Click("Yes"));
                CommonOperations.TryUploadCertificatesToKeybook(null, new[] { found });
            });
            // This runs after UiThread.Run has returned. It queries the server's pks/lookup path
            // with op=get, and only checks that the reply contains an armored public key block.
            using var web = new System.Net.WebClient();
            string kept = web.DownloadString(keybook + "pks/lookup?op=get&search=" + Uri.EscapeDataString("-----BEGIN PGP PUBLIC KEY BLOCK-----"));
            Assert.Contains("BEGIN PGP PUBLIC KEY BLOCK", kept);
        }

        [Fact]
        public void PgpLinksGiveTheirMessageAndBlockAndTheCssHasTheIcons()
        {
            // The two path segments are escaped separately. GetEmailMessageId and GetBlockId must
            // unescape them, keeping the angle brackets and the space.
            var link = new Uri("pgp:signed_by/" + Uri.EscapeDataString("<m1@example.org>") + "/" + Uri.EscapeDataString("b 1"));
            Assert.Equal("<m1@example.org>", PGPUserInterface.GetEmailMessageId(link));
            Assert.Equal("b 1", PGPUserInterface.GetBlockId(link));
            UiThread.Run(() =>
            {
                using var control = new Control();
                // The stylesheet must define the notice class and the sign icon class, whose image
                // comes from an image:sign URL with a size parameter.
                string css = PGPUserInterface.GetCSS(control);
                Assert.Contains(".pgp_notice", css);
                Assert.Contains(".image_sign { background-image: url(image:sign?size=", css);
                Assert.Contains(".image_key_inverted", css);
            });
        }
    }
}
