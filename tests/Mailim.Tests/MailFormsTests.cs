/*
 * Drives the program's mail windows the way a user would, all on the UI thread: each test starts
 * the program on its own data folder, adds raw mails to the local inbox, then uses command-line
 * switches, toolbar buttons reached by reflection, or the shared mail operations. Windows fill in
 * asynchronously, so Pump keeps processing messages until a condition holds. Dialogs that appear
 * are answered by timers or by reflection hooks on the passphrase dialog, or are closed while
 * their captions are collected. Assertions read the composer's fields, the displayed HTML, the
 * folders' mail lists or files on disk, and each test closes what it opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI.Controls.Compose;
using MailClient.UI.Controls.ControlMessageDetail;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>
    /// The reading window, the composer and the mail operations, from the program's
    /// start: the mail switches, a mail opened from its folder, the reading window's actions.
    /// </summary>
    public class MailFormsTests
    {
        /// <summary>
        /// The local account's own address. The test mails are sent to it, and it is left out when
        /// replying to all.
        /// </summary>
        private const string Me = "me@example.org";

        /// <summary>
        /// Starts the program under the mailforms prefix, gives the default local account this
        /// address and name, and returns that account's inbox. First throws if there is none.
        /// </summary>
        private static Folder Start()
        {
            TestFolders.StartProgram("mailforms");
            var local = Program.AccountManager.DefaultLocalAccount;
            // Setting the own address before any mail is opened lets reply-all recognise it.
            local.MailConfiguration.EmailAddress = new MailAddress(Me, "Me");
            return Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox && f.Account == local);
        }

        /// <summary>The program on a data folder whose Keys hold the tests' OpenPGP key of Ann (passphrase "secret"); the path of the mail Pgp/secret.eml, encrypted to its subkey.</summary>
        private static string StartWithKeys()
        {
            // Makes a fresh data folder per call and copies the key into its Keys folder before
            // the program starts on it.
            string data = Path.Combine(TestFolders.Root, "mailforms-" + Guid.NewGuid()), fixtures = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pgp");
            Directory.CreateDirectory(Path.Combine(data, "Keys"));
            File.Copy(Path.Combine(fixtures, "95587E458E2F24D6.asc"), Path.Combine(data, "Keys", "95587E458E2F24D6.asc"));
            TestFolders.StartProgram("mailforms", data);
            return Path.Combine(fixtures, "secret.eml");
        }

        /// <summary>Answers the passphrase dialogs that open, one after the other, with the passphrases (null: Cancel); gives their captions.</summary>
        private static List<string> AnswerPassphrases(params string[] passphrases)
        {
            var captions = new List<string>();
            // Each handler waits for the next passphrase dialog. It records the caption, types the
            // passphrase (empty for null), and registers the handler for the following dialog
            // before clicking, so a dialog opened by that click, such as a retry after a wrong
            // passphrase, is caught. For ("wrong", "secret"), the first dialog gets wrong and OK,
            // the second gets secret and OK, and two captions are collected.
            void answer(int i) => Reflect.WhenOpen<FormPasswordInputDialog>(f =>
            {
                captions.Add(f.Text);
                Field<MailClient.Common.UI.Controls.ControlTextBox.ControlTextBox>(f, "maskedTextPassword").Text = passphrases[i] ?? string.Empty;
                if (i + 1 < passphrases.Length)
                    answer(i + 1);
                Field<Button>(f, passphrases[i] == null ? "buttonCancel" : "buttonOk").PerformClick();
            });
            // Only the first handler is registered here, so at least one passphrase must be given.
            // The returned list fills in later as the dialogs open.
            answer(0);
            return captions;
        }

        private static string Eml(string id, string from, string to, string subject, string extraHeaders = "", string body = "Hello")
        {
            // Builds a raw message with CRLF line ends and an HTML body; extraHeaders must end in
            // CRLF. The Date's minute is the id's length, so ids of different lengths get
            // different times: one@x gives 10:05 and twotwo@x gives 10:08. This fixes the order
            // that the folder tests rely on.
            return $"From: {from}\r\nTo: {to}\r\nSubject: {subject}\r\nMessage-ID: <{id}>\r\nDate: Mon, 7 Dec 2026 10:{id.Length:00}:00 +0000\r\n{extraHeaders}Content-Type: text/html; charset=utf-8\r\n\r\n<html><body>{body}</body></html>";
        }

        private static void Switch(params string[] args)
        {
            // Hands the arguments to the command-line parser as if they were given to the program,
            // with a callback that does nothing. It then processes messages so that the windows
            // the parser opens get created.
            CmdArgsParser.ProcessCmdArgs(args.ToList(), new DesktopMailClientApplication(), a => { }, false);
            Application.DoEvents();
        }

        /// <summary>
        /// Returns a snapshot, so it can be compared before and after an action.
        /// </summary>
        private static List<T> Opened<T>() where T : Form => Application.OpenForms.OfType<T>().ToList();

        private static void CloseAll()
        {
            // ToList copies the forms first, since closing one removes it from
            // Application.OpenForms during the loop.
            foreach (Form form in Opened<formMail>().Cast<Form>().Concat(Opened<formSendMail>()).ToList())
                form.Close();
            Application.DoEvents();
        }

        private static void Pump(Func<bool> until, int seconds = 10)
        {
            // Stops when the condition holds or the time is up. It never fails by itself, so a
            // timeout shows up in the assertion that follows.
            for (var end = DateTime.Now.AddSeconds(seconds); !until() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        /// <summary>Clicks, in each dialog a timer finds open (not the program's own windows), the first button whose text is one of texts.</summary>
        private static System.Windows.Forms.Timer AnswerDialogs(params string[] texts)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // Only visible modal forms are answered, which leaves the program's own windows
                // alone. A modal dialog runs its own message loop, so the timer keeps ticking
                // while a blocking call on the UI thread waits on it.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    // Ampersands that mark access keys are removed first, so "&OK" matches OK. The
                    // button order in the form decides which one is clicked, not the order of
                    // texts.
                    var button = AllControls(form).OfType<Button>().FirstOrDefault(b => texts.Contains(b.Text.Replace("&", "")));
                    button?.PerformClick();
                }
            };
            timer.Start();
            // Returned so that a using block disposes it, which stops the answering.
            return timer;
        }

        /// <summary>
        /// Lists every descendant in pre-order: each control, followed by all of its own children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        private static T Field<T>(object form, string name) => Reflect.Field<T>(form, name);

        /// <summary>
        /// Gives the plain address strings of a recipients box, without display names.
        /// </summary>
        private static List<string> Addresses(formSendMail form, string field) => Field<ControlRecipientsTextBox>(form, field).MailAddresses.Select(a => a.Address).ToList();

        /// <summary>Clicks the reading window's toolbar button and gives the composer it opens.</summary>
        private static formSendMail Composer(formMail window, string button)
        {
            // The composers already open are set aside first, so Single below finds only the new
            // one. It throws if the click opened none or several.
            var before = Opened<formSendMail>();
            Field<MailClient.Common.UI.Controls.ToolStripEx>(window, button).PerformClick();
            Pump(() => Opened<formSendMail>().Except(before).Any());
            return Opened<formSendMail>().Except(before).Single();
        }

        [Fact]
        public void OpenSwitchShowsTheMailInItsWindowOnceAndAMissingFileGivesTheError()
        {
            UiThread.Run(() =>
            {
                Start();
                string file = Path.Combine(TestFolders.Root, Guid.NewGuid() + ".eml");
                File.WriteAllText(file, Eml("open@x", "Ann <ann@example.org>", Me, "Opened file", body: "Body of the file"));

                // The window's title is the mail's subject, while its body loads asynchronously
                // and is waited for.
                Switch("/open", file);
                var window = Opened<formMail>().Single();
                Assert.Equal("Opened file", window.Text);
                var pane = Field<ControlMessageDetail>(window, "controlMessageDetail1");
                // Body may be null before the page loads, and comparing with true keeps the
                // condition false until then.
                Pump(() => PaneTests.Body(pane)?.Contains("Body of the file") == true);
                Assert.Contains("Body of the file", PaneTests.Body(pane));
                Assert.Contains("Ann", pane.DocumentHtml);

                // The same file again brings the same window forward; a lone file name too.
                Switch("/open", file);
                // A bare file name with no switch is handled like /open.
                Switch(file);
                Assert.Same(window, Opened<formMail>().Single());
                CloseAll();

                // A missing file shows an error dialog, which is closed here, and opens no reading
                // window.
                var captions = UiThread.CloseDialogsDuring(() => Switch("/open", Path.Combine(TestFolders.Root, "missing.eml")));
                Assert.Contains(MailClient.Resources.UI.Forms.ErrorTitle, captions);
                Assert.Empty(Opened<formMail>());
            });
        }

        [Fact]
        public void MailUrlAndNewMailOpenTheComposerWithTheirFields()
        {
            UiThread.Run(() =>
            {
                Start();
                // To, Cc and Subject are all taken from the mailto URL.
                Switch("/mailurl", "mailto:ann@example.com?subject=Hi&cc=bob@example.com");
                var composer = Opened<formSendMail>().Single();
                Assert.Equal(new[] { "ann@example.com" }, Addresses(composer, "textTo"));
                Assert.Equal(new[] { "bob@example.com" }, Addresses(composer, "textCC"));
                Assert.Equal("Hi", Field<TextBox>(composer, "textSubject").Text);
                CloseAll();

                // A malformed mailto gives an empty message, as /newmail does.
                Switch("/mailurl", "mailto:ann@example.com?nofield");
                // /newmail adds a second empty composer beside the first.
                Switch("/newmail");
                Assert.Equal(2, Opened<formSendMail>().Count);
                Assert.All(Opened<formSendMail>(), f => Assert.Empty(Addresses(f, "textTo")));
                CloseAll();
            });
        }

        [Fact]
        public void WithNoDictionaryNewMailOpensTheComposerWhoseSpellingWindowWarns()
        {
            string folder = Environment.GetEnvironmentVariable("MAILIM_HUNSPELL_DIR");
            // The mail settings read the dictionaries again, from an empty folder.
            void Dictionaries(string path)
            {
                // Points the dictionary lookup at path and clears two private fields of the mail
                // spell-check settings through reflection, so they are built again from the new
                // path.
                Environment.SetEnvironmentVariable("MAILIM_HUNSPELL_DIR", path);
                foreach (string name in new[] { "activeSetting", "spellChecker" })
                    typeof(MailClient.Dictionaries.SpellCheckerSettings).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .SetValue(MailClient.Dictionaries.SpellCheckerSettings.EmailSettings, null);
            }
            UiThread.Run(() =>
            {
                Start();
                Dictionaries(Directory.CreateDirectory(Path.Combine(TestFolders.Root, "no-dictionaries")).FullName);
                try
                {
                    Switch("/newmail");
                    var editor = Field<MailClient.UI.Controls.controlMessageEditor>(Opened<formSendMail>().Single(), "controlMessageEditor");
                    // Clicking spell check in the context menu with no dictionary shows a message
                    // box, whose text is captured while it is answered.
                    string box = UiThread.AnswerMessageBox(() => Field<ToolStripMenuItem>(editor, "menuItem_Context_CheckSpelling").PerformClick());
                    Assert.Contains(string.Format(MailClient.Resources.UI.Forms.SpellCheckDictionaryNotFound, string.Empty), box);
                    CloseAll();
                }
                finally
                {
                    // Restores the original folder even if an assertion fails. When the variable
                    // was unset, folder is null and SetEnvironmentVariable removes the variable
                    // again.
                    Dictionaries(folder);
                }
            });
        }

        [Fact]
        public void AChosenSignatureTakesThePlaceOfTheDocumentsSignatureAndNoneEmptiesIt()
        {
            UiThread.Run(() =>
            {
                Start();
                // The signature snippet is added before the composer opens, so its menu lists it.
                Program.Snippets.AddAndReturn(new MailClient.Storage.Application.Snippet.Snippet(MailClient.Storage.Application.Snippet.SnippetType.Signature, "Work sig", "Regards, Ann"));
                Switch("/newmail");
                var composer = Opened<formSendMail>().Single();
                var document = Field<MailClient.UI.Controls.controlMessageEditor>(composer, "controlMessageEditor").WebBrowser.Document;
                var signatures = Field<MailClient.Common.UI.Controls.ToolStripEx>(composer, "stripButton_Signatures").DropDownItems.Cast<ToolStripItem>().ToList();

                // Choosing it fills the editor document's em_signature element.
                signatures.Single(i => i.Text == "Work sig").PerformClick();
                Assert.Contains("<div id=\"em_signature\">Regards, Ann</div>", document.Html);
                // The None item is found by its Tag. The literal comes first so that items whose
                // Tag is null are passed over without error.
                signatures.Single(i => "None".Equals(i.Tag)).PerformClick();
                Assert.Contains("<div id=\"em_signature\"></div>", document.Html);
                CloseAll();
            });
        }

        [Fact]
        public void AMailOfAFolderStepsThroughItWithNextAndPreviousAndADraftOpensInTheComposer()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(new MailItem(Eml("one@x", "Ann <ann@example.org>", Me, "One")));
                inbox.MailItems.Add(new MailItem(Eml("twotwo@x", "Bob <bob@example.org>", Me, "Two")));
                // Mails are ordered by received time, which the id lengths set, so mails[0] is the
                // one with id one@x.
                var mails = inbox.MailItems.OrderBy(m => m.ReceivedDate).ToList();

                MailClient.UI.Mail.CommonOperations.Open(null, inbox, MailClient.Storage.ViewModifiers.Default, null, mails[0]);
                var window = Opened<formMail>().Single();
                string first = window.Text;
                // The private navigation methods are called through reflection, and each step
                // changes the shown mail and so the window's title.
                Reflect.Call(window, "showNext");
                Assert.NotEqual(first, window.Text);
                Reflect.Call(window, "showPrevious");
                Assert.Equal(first, window.Text);
                CloseAll();

                var draft = new MailItem(Eml("draft@x", Me, "ann@example.org", "Draft text"));
                inbox.MailItems.Add(draft);
                // The Draft flag is set after the mail is in the folder. Opening it then goes to
                // the composer, and no reading window stays open.
                draft.Flags |= MailFlags.Draft;
                MailClient.UI.Mail.CommonOperations.Open(null, inbox, MailClient.Storage.ViewModifiers.Default, null, draft);
                Pump(() => Opened<formSendMail>().Any());
                Assert.Equal("Draft text", Field<TextBox>(Opened<formSendMail>().Single(), "textSubject").Text);
                Assert.Empty(Opened<formMail>());
                CloseAll();
            });
        }

        [Fact]
        public void ReplyAndReplyAllFillTheComposerFromTheOriginalAndMarkItRead()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                // The mail goes to the own address and one other person, with Reply-To and
                // References headers, to check how the reply is built.
                var mail = new MailItem(Eml("orig@x", "Ann <ann@example.org>", $"{Me}, Carl <carl@example.org>", "Plans",
                    "Reply-To: Ann Work <ann@work.example.org>\r\nReferences: <root@x>\r\n"));
                inbox.MailItems.Add(mail);
                formMail.ShowMailForm(mail);
                var window = Opened<formMail>().Single();

                var reply = Composer(window, "stripButton_Reply");
                // Reply goes to the Reply-To address rather than to From.
                Assert.Equal(new[] { "ann@work.example.org" }, Addresses(reply, "textTo"));
                Assert.Equal("Re: Plans", Field<TextBox>(reply, "textSubject").Text);
                // The reply keeps the earlier References and adds the original's own Message-ID.
                var references = Field<MessageIdCollection>(reply, "replyReferences").Select(r => r.ToString()).ToList();
                Assert.Contains(references, r => r.Contains("root@x"));
                Assert.Contains(references, r => r.Contains("orig@x"));
                // By the time the reply is open, the mail shown in its window has been marked
                // read.
                Assert.False(mail.IsUnread);

                var replyAll = Composer(window, "stripButton_ReplyAll");
                // Reply-all adds the other recipient but leaves out the own address set in Start.
                Assert.Equal(new[] { "ann@work.example.org", "carl@example.org" }, Addresses(replyAll, "textTo"));
                CloseAll();
            });
        }

        [Fact]
        public void ReplyToAnOpenPgpEncryptedMailDecryptsItWithTheSubkeyAndQuotesItsText()
        {
            UiThread.Run(() =>
            {
                // The encrypted fixture is opened with /open. The passphrase handler is registered
                // after that and before the reply.
                Switch("/open", StartWithKeys());
                var captions = AnswerPassphrases("secret");
                var reply = Composer(Opened<formMail>().Single(), "stripButton_Reply");
                // Exactly one passphrase dialog opens, for the reply.
                Assert.Equal(new[] { MailClient.Resources.UI.Security.EnterPassword }, captions);
                var editor = Field<MailClient.UI.Controls.controlMessageEditor>(reply, "controlMessageEditor");
                // The quoted, decrypted text reaches the editor asynchronously.
                Pump(() => editor.WebBrowser.DocumentHtml?.Contains("The secret text.") == true);
                Assert.Contains("The secret text.", editor.WebBrowser.DocumentHtml);
                CloseAll();
            });
        }

        [Fact]
        public void AnEncryptedMailAsksItsPassphraseOnlyFromItsLinkAgainWhenWrongAndCancelLeavesItEncrypted()
        {
            UiThread.Run(() =>
            {
                Switch("/open", StartWithKeys());
                var pane = Field<ControlMessageDetail>(Opened<formMail>().Single(), "controlMessageDetail1");
                // The pane shows a single message, and its id is what OpenLink needs.
                string id = pane.DisplayedMessages.Keys.Single();
                // Before any passphrase is given, the pane shows the passphrase prompt bar and no
                // plain text.
                Assert.Contains("info_encryption_password shown", pane.DocumentHtml);
                Assert.DoesNotContain("The secret text.", PaneTests.Body(pane));

                var captions = AnswerPassphrases((string)null);
                // The bar's link opens the passphrase dialog, which is cancelled; the bar stays.
                pane.OpenLink("info:encryption_password/", id);
                // Waits until the one dialog has been answered and has closed.
                Pump(() => captions.Count == 1 && !Opened<FormPasswordInputDialog>().Any());
                Assert.Contains("info_encryption_password shown", pane.DocumentHtml);

                // A wrong passphrase brings a second dialog with the incorrect-password caption,
                // and the right one then decrypts the mail.
                captions = AnswerPassphrases("wrong", "secret");
                pane.OpenLink("info:encryption_password/", id);
                Pump(() => PaneTests.Body(pane).Contains("The secret text."));
                Assert.Equal(new[] { MailClient.Resources.UI.Security.EnterPassword, MailClient.Resources.UI.Forms.IncorrectPassword }, captions);
                Assert.Contains("info_encrypted shown", pane.DocumentHtml);
                // The recipient appears HTML-escaped in the pane.
                Assert.Contains("Encrypted for: Ann &lt;ann@example.com&gt;", pane.DocumentHtml);
                Assert.DoesNotContain("info_encryption_password shown", pane.DocumentHtml);
                CloseAll();
            });
        }

        [Fact]
        public void ForwardingTwoMailsAsAttachmentOpensOneComposerWithBoth()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var a = new MailItem(Eml("fa@x", "Ann <ann@example.org>", Me, "First"));
                var b = new MailItem(Eml("fbb@x", "Bob <bob@example.org>", Me, "Second"));
                inbox.MailItems.Add(a);
                inbox.MailItems.Add(b);
                // Forwarding both mails at once gives a single composer that carries each of them
                // as an attachment.
                var forms = MailClient.UI.Mail.CommonOperations.PerformMailActionAsync(new IMail[] { a, b }, MailClient.UI.Mail.CommonOperations.MailActionType.Forward, null).GetAwaiter().GetResult();
                var composer = forms.Single();
                Assert.Equal(2, Field<List<MailClient.Mail.Attachment>>(composer, "attachments").Count);
                CloseAll();
            });
        }

        [Fact]
        public void ArchiveJunkAndBackToInboxMoveTheMailAndTheWindowCloses()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var cache = inbox.Account.FolderCache;
                var offer = new MailItem(Eml("junk@x", "Spam <spam@example.org>", Me, "Offer"));
                var old = new MailItem(Eml("oldold@x", "Ann <ann@example.org>", Me, "Old news"));
                inbox.MailItems.Add(offer);
                inbox.MailItems.Add(old);
                // With this default, moving to junk happens without a question dialog.
                Program.Settings.MoveToSpamDefaultActionOptions = MailClient.Settings.DefaultMoveToSpamAction.MoveWithoutNote;

                formMail.ShowMailForm(offer);
                // Moving to junk closes the reading window and puts the mail in the account's Junk
                // folder.
                Reflect.Call(Opened<formMail>().Single(), "moveToSpam");
                Application.DoEvents();
                Assert.Empty(Opened<formMail>());
                var junk = cache.GetSpecialFolder(SpecialFolderType.Junk, false);
                Assert.Contains(junk.MailItems, m => m.Envelope.Subject == "Offer");

                // The copy in Junk is opened and sent back to the inbox.
                var junked = junk.MailItems.Single(m => m.Envelope.Subject == "Offer");
                formMail.ShowMailForm(junked);
                Reflect.Call(Opened<formMail>().Single(), "moveToInbox");
                Application.DoEvents();
                Assert.Contains(inbox.MailItems, m => m.Envelope.Subject == "Offer");

                formMail.ShowMailForm(old);
                // Archiving closes the window and moves the mail: it is in Archive and no longer
                // in the inbox.
                Reflect.Call(Opened<formMail>().Single(), "MoveToArchive");
                Application.DoEvents();
                Assert.Empty(Opened<formMail>());
                Assert.Contains(cache.GetSpecialFolder(SpecialFolderType.Archive, false).MailItems, m => m.Envelope.Subject == "Old news");
                Assert.DoesNotContain(inbox.MailItems, m => m.Envelope.Subject == "Old news");
            });
        }

        [Fact]
        public void ForwardInlineQuotesTheOriginalUnderFwd()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var mail = new MailItem(Eml("fwd@x", "Ann <ann@example.org>", Me, "Report", body: "Numbers inside"));
                inbox.MailItems.Add(mail);
                formMail.ShowMailForm(mail);
                var forward = Composer(Opened<formMail>().Single(), "stripButton_Forward");
                // An inline forward prefixes Fwd:, attaches nothing and quotes the original body,
                // which loads asynchronously.
                Assert.Equal("Fwd: Report", Field<TextBox>(forward, "textSubject").Text);
                Assert.Empty(Field<List<MailClient.Mail.Attachment>>(forward, "attachments"));
                var editor = Field<MailClient.UI.Controls.controlMessageEditor>(forward, "controlMessageEditor");
                Pump(() => editor.WebBrowser.DocumentHtml?.Contains("Numbers inside") == true);
                Assert.Contains("Numbers inside", editor.WebBrowser.DocumentHtml);
                CloseAll();
            });
        }

        [Fact]
        public void OpeningMoreItemsThanTheLowerBoundAsksAndMoreThanTheUpperRefuses()
        {
            UiThread.Run(() =>
            {
                Start();
                // Exactly the lower bound opens without asking and returns true.
                Assert.True(MailClient.UI.Mail.CommonOperations.AskMultipleOpening(null, MailClient.UI.UIUtils.MultipleItemsOpeningLowerBoundary));
                bool asked = true;
                // One above the lower bound asks, and closing the dialog counts as no.
                var captions = UiThread.CloseDialogsDuring(() => asked = MailClient.UI.Mail.CommonOperations.AskMultipleOpening(null, MailClient.UI.UIUtils.MultipleItemsOpeningLowerBoundary + 1));
                Assert.False(asked);
                Assert.Contains(MailClient.Resources.UI.Mail.TooManyMessages, captions);
                // Above the upper bound the same caption appears, and the result is false.
                captions = UiThread.CloseDialogsDuring(() => asked = MailClient.UI.Mail.CommonOperations.AskMultipleOpening(null, MailClient.UI.UIUtils.MultipleItemsOpeningUpperBoundary + 1));
                Assert.False(asked);
                Assert.Contains(MailClient.Resources.UI.Mail.TooManyMessages, captions);
            });
        }

        [Fact]
        public void AKeyFileThatCannotBeReadGivesTheCodesMessage()
        {
            UiThread.Run(() =>
            {
                Start();
                bool imported = true;
                // An armored public key block whose content cannot be read as a key.
                byte[] broken = System.Text.Encoding.ASCII.GetBytes("-----BEGIN PGP PUBLIC KEY BLOCK-----\n\nbm90IGEga2V5\n=AAAA\n-----END PGP PUBLIC KEY BLOCK-----\n");
                // The import returns false and shows a dialog with the key-import caption.
                var captions = UiThread.CloseDialogsDuring(() => imported = MailClient.UI.Mail.CommonOperations.ImportPgpKeys(null, new MemoryStream(broken), "ann@example.org"));
                Assert.False(imported);
                Assert.Contains(MailClient.Resources.UI_base.PGPKeyImport, captions);
            });
        }

        [Fact]
        public void AnExeAttachmentAlwaysAsksBeforeItOpens()
        {
            UiThread.Run(() =>
            {
                Start();
                // Even with Open as the default action for exe files, opening the attachment asks
                // first.
                MailClient.Attachments.AttachmentDefaultActions.AddAttachmentAction("exe", MailClient.Attachments.AttachmentDefaultActions.AttachmentActionType.Open);
                var attachment = new MailClient.Mail.Attachment("setup.exe", new byte[] { 1, 2, 3 });
                var captions = UiThread.CloseDialogsDuring(() => MailClient.UI.Mail.CommonOperations.OpenOrSaveAttachment(null, attachment, "ann@example.org"));
                Assert.Contains(MailClient.Resources.UI.Controls_base.OpeningMailAttachment, captions);
            });
        }

        [Fact]
        public void SeveralMailsAreSavedIntoAFolderAndANameClashAsks()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(new MailItem(Eml("s1@x", "Ann <ann@example.org>", Me, "Saved one", body: "First body")));
                inbox.MailItems.Add(new MailItem(Eml("s22@x", "Bob <bob@example.org>", Me, "Saved two")));
                string folder = Path.Combine(TestFolders.Root, "saved-" + Guid.NewGuid());
                Directory.CreateDirectory(folder);
                // The save dialogs start in this folder, and OK accepts it.
                MailClient.Utils.CommonSettings.LastSaveDirectory = folder;

                using (AnswerDialogs("OK"))
                    MailClient.UI.Mail.CommonOperations.SaveAs(null, inbox.MailItems.ToList());
                // One .eml file per mail, each holding the mail's headers and body.
                var files = Directory.GetFiles(folder, "*.eml");
                Assert.Equal(2, files.Length);
                Assert.Contains(files.Select(File.ReadAllText), text => text.Contains("Subject: Saved one") && text.Contains("First body"));

                // Saved again, the clash asks (on the UI thread, not the saver's); keeping both gives two more files.
                var offUiThread = false;
                // The watch timer records whether any open form belongs to another thread, and |=
                // keeps a single sighting. Keep both answers the clash dialog, so the new files
                // are written beside the first two.
                using (var watch = new System.Windows.Forms.Timer { Interval = 50 })
                using (AnswerDialogs("OK", MailClient.Resources.Utils_base.KeepBoth))
                {
                    watch.Tick += (s, e) => offUiThread |= Application.OpenForms.Cast<Form>().Any(f => f.InvokeRequired);
                    watch.Start();
                    MailClient.UI.Mail.CommonOperations.SaveAs(null, inbox.MailItems.ToList());
                }
                // Four files: the first two and the two kept beside them.
                Assert.Equal(4, Directory.GetFiles(folder, "*.eml").Length);
                Assert.False(offUiThread);
            });
        }

        [Fact]
        public void TemplatesAndSnippetsAreExportedAsEmltAndHtml()
        {
            UiThread.Run(() =>
            {
                Start();
                string folder = Path.Combine(TestFolders.Root, "export-" + Guid.NewGuid());
                Directory.CreateDirectory(folder);
                MailClient.Utils.CommonSettings.LastSaveDirectory = folder;
                var template = new MailClient.Storage.Application.Template.Template { Name = "Weekly", Subject = "Weekly report", Body = "<p>Numbers</p>" };
                var signature = new MailClient.Storage.Application.Snippet.Snippet(MailClient.Storage.Application.Snippet.SnippetType.Signature, "Short", "<b>Ann</b>");

                using (AnswerDialogs("OK"))
                {
                    // A template is written as .emlt and a snippet as .html, one file each, into
                    // the last save folder.
                    MailClient.UI.Mail.CommonOperations.SaveTemplatesAs(null, new[] { template });
                    MailClient.UI.Mail.CommonOperations.SaveSnippetsAs(null, new[] { signature });
                }
                Assert.Contains("Weekly report", File.ReadAllText(Directory.GetFiles(folder, "*.emlt").Single()));
                Assert.Contains("<b>Ann</b>", File.ReadAllText(Directory.GetFiles(folder, "*.html").Single()));
            });
        }

        [Fact]
        public void AMailtoLinkInAMailOpensTheComposerAndAFileLinkAsks()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var mail = new MailItem(Eml("link@x", "Ann <ann@example.org>", Me, "Links"));
                inbox.MailItems.Add(mail);
                formMail.ShowMailForm(mail);
                var browser = Field<ControlMessageDetail>(Opened<formMail>().Single(), "controlMessageDetail1").WebBrowser;

                // A browse event carrying a mailto request, as the browser raises it for a clicked
                // link.
                var mailto = new MailClient.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs(null, new Xilium.CefGlue.CefRequest { Url = "mailto:bob@example.org?subject=Hello" });
                // Returns true when handled, opens a composer for the address, and records the URL
                // as visited.
                Assert.True(MailClient.UI.Mail.CommonOperations.HandleBrowseAction(browser, mailto));
                Pump(() => Opened<formSendMail>().Any());
                Assert.Equal(new[] { "bob@example.org" }, Addresses(Opened<formSendMail>().Single(), "textTo"));
                Assert.Contains("mailto:bob@example.org?subject=Hello", browser.Browser.VisitedUrls);

                // A file link instead shows the dangerous-link warning, which is closed.
                var file = new MailClient.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs(null, new Xilium.CefGlue.CefRequest { Url = "file:///etc/hostname" });
                var captions = UiThread.CloseDialogsDuring(() => MailClient.UI.Mail.CommonOperations.HandleBrowseAction(browser, file));
                Assert.Contains(MailClient.Resources.UI.Controls_base.OpeningDangerousLink, captions);
                CloseAll();
            });
        }

        [Fact]
        public void ResendAndForwardAsOriginalKeepTheSubject()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var mail = new MailItem(Eml("resend@x", Me, "Carl <carl@example.org>", "Minutes"));
                inbox.MailItems.Add(mail);
                formMail.ShowMailForm(mail);
                var window = Opened<formMail>().Single();

                // Resend keeps the subject and the original recipients.
                var resend = Composer(window, "stripButton_Resend");
                Assert.Equal("Minutes", Field<TextBox>(resend, "textSubject").Text);
                Assert.Equal(new[] { "carl@example.org" }, Addresses(resend, "textTo"));

                // Forward as original keeps the subject but leaves To empty.
                var original = Composer(window, "stripButton_ForwardAsOriginal");
                Assert.Equal("Minutes", Field<TextBox>(original, "textSubject").Text);
                Assert.Empty(Addresses(original, "textTo"));
                CloseAll();
            });
        }

        [Fact]
        public void AnOpenedAttachmentIsAReadOnlyTempCopyHandedToTheSystemsOpener()
        {
            UiThread.Run(() =>
            {
                Start();
                // opened is the path of a file in which the system opener records what it was
                // handed, so its content is the path of the copy.
                TestFolders.WithOpener(opened =>
                {
                    var attachment = new MailClient.Mail.Attachment("notes.txt", System.Text.Encoding.UTF8.GetBytes("the notes"));
                    // Opening writes the attachment to a temporary copy and passes that copy's
                    // path to the opener.
                    MailClient.UI.Mail.CommonOperations.OpenAttachment(null, attachment, "ann@example.org");
                    Pump(() => File.Exists(opened));
                    string copy = File.ReadAllText(opened).Trim();
                    Assert.EndsWith("notes.txt", copy);
                    Assert.Equal("the notes", File.ReadAllText(copy));
                    // The copy is marked read-only.
                    Assert.True(new FileInfo(copy).IsReadOnly);
                });
            });
        }

        /// <summary>A self-signed S/MIME certificate of ann@example.org (DER).</summary>
        private const string AnnCertificate =
            "MIICOjCCAaOgAwIBAgIUP2TaXRQgmuIDtEC04q23Ye1E2xowDQYJKoZIhvcNAQELBQAwLjEMMAoGA1UEAwwDQW5uMR4wHAYJKoZI" +
            "hvcNAQkBFg9hbm5AZXhhbXBsZS5vcmcwIBcNMjYxMjE0MDcyNDMyWhgPMjEyNjExMjAwNzI0MzJaMC4xDDAKBgNVBAMMA0FubjEe" +
            "MBwGCSqGSIb3DQEJARYPYW5uQGV4YW1wbGUub3JnMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDWYQR9C8vjsvWkPG4XKNFc" +
            "xDvgz0JuGBnODEJIlcQYmtFyDMOouMs4WD5zrtaNJ70sv2hZGk1eAcl9IETkqVs9hl6kqumokr5neP8zD9ejiGpA3lzlIJGybQUk" +
            "ITHRpuA666kMKM2X2G5VTjgFV6xz0gJCY23If3oXrZAo33OVGQIDAQABo1MwUTAdBgNVHQ4EFgQU3Z4Lfsk1Vm5jKha1agyqqx73" +
            "iXYwHwYDVR0jBBgwFoAU3Z4Lfsk1Vm5jKha1agyqqx73iXYwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQAGyFvl" +
            "a/x4Y+22v4pS4SpFPk8KQewY5caE9LvluCY1W+e/rJUXrdiZynBwpPE3k211ugy3EY6sZxt9W0mxORlXwH7LUWyzIMw3BtcohqoY" +
            "aJQepaoP+5/sZZdNF98PiLI2UOv23lKMElu3Ss1Zt/GC1IA+B3c4oU0Z0B6kcKXNkA==";

        [Fact]
        public void AnSMimeCertificateIsImportedOnceAndAgainItIsAlreadyKnown()
        {
            UiThread.Run(() =>
            {
                Start();
                // The DER bytes are decoded from the Base64 constant and imported as a stream.
                byte[] der = Convert.FromBase64String(AnnCertificate);
                // Yes confirms the import, and OK dismisses the result.
                using (AnswerDialogs("Yes", "OK"))
                    MailClient.UI.Mail.CommonOperations.ImportSMimeKeys(null, new MemoryStream(der), "ann@example.org");
                var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(der);
                // The imported certificate is then found by its issuer and serial number.
                Assert.NotEmpty(Program.SecurityManager.FindCertificateByIssuerAndSerial(certificate.Issuer, certificate.SerialNumber));

                // Importing the same certificate again shows the import dialog once more, for a
                // certificate already known.
                var captions = UiThread.CloseDialogsDuring(() => MailClient.UI.Mail.CommonOperations.ImportSMimeKeys(null, new MemoryStream(der), "ann@example.org"));
                Assert.Contains(MailClient.Resources.UI_base.SMimeKeyImport, captions);
            });
        }

        [Fact]
        public void AnEventsAttachmentsGoWithItsForwardAndAreSavedThroughTheAttachmentOperations()
        {
            UiThread.Run(() =>
            {
                Start();
                var calendar = MailClient.UI.UIUtils.GetDefaultFolderCalendar();
                var start = DateTime.Now.AddDays(1);
                // An event that starts a day from now and lasts an hour, with Review as the text
                // that becomes the forward's subject.
                var composer = new MailClient.Schedule.EventComposer(null, null, DateTime.UtcNow, start, start.ToUniversalTime(), TimeZoneInfo.Local, start.AddHours(1), start.AddHours(1).ToUniversalTime(), TimeZoneInfo.Local,
                    MailClient.Schedule.ScheduleStatus.Confirmed, "Review", "Agenda", "Room 1", null, null, null, string.Empty, null, MailClient.Schedule.ScheduleClass.None, MailClient.Schedule.ScheduleTransparency.Opaque,
                    TimeSpan.Zero, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, null);
                var item = new MailClient.Storage.Application.Event.EventItem(composer);
                calendar.EventItems.Add(item);
                // The attachment is added after the item is already in the calendar.
                item.Attachments.Add(new MailClient.Mail.Attachment("agenda.txt", System.Text.Encoding.UTF8.GetBytes("points")));

                // Forwarding the event prefixes Fwd: and carries its attachments along.
                var forward = formSendMail.CreateForwardFromEvent(null, item);
                Assert.Equal("Fwd: Review", Field<TextBox>(forward, "textSubject").Text);
                Assert.Equal(new[] { "agenda.txt" }, Field<List<MailClient.Mail.Attachment>>(forward, "attachments").Select(a => a.FileName));
                forward.Close();

                string file = Path.Combine(TestFolders.Root, Guid.NewGuid() + ".txt");
                // The save runs on the thread pool and is waited for; it writes the attachment's
                // bytes to the given path.
                System.Threading.Tasks.Task.Run(() => MailClient.UI.Attachments.CommonOperations.SaveAttachmentWithoutProgress(item, item.Attachments.Single(), file, CancellationToken.None)).GetAwaiter().GetResult();
                Assert.Equal("points", File.ReadAllText(file));
            });
        }
    }
}
