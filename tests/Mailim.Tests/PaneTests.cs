/*
 * Tests the main window's mail view end to end on the UI thread. A program is started on a test
 * data folder, mails built from raw header text are added to the local account's inbox, and a
 * formMain is shown with that folder selected in its tree. The tests then act on the conversation
 * grid and the reading pane. Grid input goes through the grid's own protected mouse and key
 * handlers, page events go to the browser frame through PageCall, and modal boxes are answered by
 * timers or WhenOpen callbacks set up before the call that opens them. Pump spins the message loop
 * until slower work shows its result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Mail;
using MailClient.UI.Controls.ControlMessageDetail;
using MailClient.UI.Controls.DetailControls;
using MailClient.UI.Controls.Mail;
using MailClient.UI.Forms;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>
    /// The main window's mail view: the conversation list of the folder selected in the tree and
    /// the reading pane of the conversation selected in it.
    /// </summary>
    public class PaneTests
    {
        /// <summary>
        /// The local account's own address, set in Start. Mails to or from it count as the user's
        /// own, and the sender list shows it as "me".
        /// </summary>
        private const string Me = "me@example.org";

        private static Folder Start()
        {
            // The local account's address is set before any window is built. The returned inbox is
            // the local account's own, since other accounts may have an inbox too.
            TestFolders.StartProgram("pane");
            var local = Program.AccountManager.DefaultLocalAccount;
            local.MailConfiguration.EmailAddress = new MailClient.Mail.MailAddress(Me, "Me");
            return Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox && f.Account == local);
        }

        /// <summary>The program on a data folder whose Keys hold the tests' OpenPGP key and S/MIME certificate (Pgp/).</summary>
        private static Folder StartWithKeys()
        {
            // Each call gets a new folder under the test root, so the copied keys never meet those
            // of another run. The .eml files in Pgp are mails to display, not keys, so they are
            // left out.
            string data = Path.Combine(TestFolders.Root, "pane-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(data, "Keys"));
            foreach (string key in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pgp")).Where(f => !f.EndsWith(".eml")))
                File.Copy(key, Path.Combine(data, "Keys", Path.GetFileName(key)));
            TestFolders.StartProgram("pane", data);
            return Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Inbox && f.Account == Program.AccountManager.DefaultLocalAccount);
        }

        /// <summary>On the UI thread, with the keys: the fixture mail Pgp/file selected in the main window's pane, for look.</summary>
        private static void InPaneWithKeys(string file, Action<ControlMessageDetail> look)
        {
            UiThread.Run(() =>
            {
                var inbox = StartWithKeys();
                inbox.MailItems.Add(new MailItem(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pgp", file))));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    // The fixture must thread into exactly one conversation, or Single throws.
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    look(pane);
                });
            });
        }

        private static MailItem Mail(string id, string from, string to, string subject, string extraHeaders = "", string body = "Hello", string inReplyTo = null)
        {
            // For a reply, In-Reply-To and References both name the parent's Message-ID, and that
            // is how the reply ends up in the parent's conversation in the tests.
            string thread = inReplyTo == null ? string.Empty : $"In-Reply-To: <{inReplyTo}>\r\nReferences: <{inReplyTo}>\r\n";
            // The minute of the Date is the length of the id, so ids of different lengths give
            // distinct times: "a@x" gives 10:03 and "bb@x" gives 10:04, which makes the reply the
            // later mail. The body is wrapped in an HTML document.
            return new MailItem($"From: {from}\r\nTo: {to}\r\nSubject: {subject}\r\nMessage-ID: <{id}>\r\nDate: Mon, 7 Dec 2026 10:{id.Length:00}:00 +0000\r\n{thread}{extraHeaders}Content-Type: text/html; charset=utf-8\r\n\r\n<html><body>{body}</body></html>");
        }

        /// <summary>The document of the frame of the pane's one message: its body.</summary>
        internal static string Body(ControlMessageDetail pane) => pane.DisplayedMessages.Count == 1 ? pane.WebBrowser.Browser?.GetFrame("message:" + pane.DisplayedMessages.Keys.Single() + "/")?.Html : null;

        /// <summary>The text of the window of type T that open opens (its controls' and theirs'), the window closed.</summary>
        private static string TextOfWindow<T>(Action open) where T : Form
        {
            // The text is set inside the callback and read only after open returns, so the
            // callback must run while open runs. If no such window opens, null is returned.
            string text = null;
            Reflect.WhenOpen<T>(f =>
            {
                // Only the children of the form's direct controls are read, not the direct
                // controls themselves and not anything deeper. Their texts are joined by newlines.
                text = string.Join("\n", f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Select(c => c.Text));
                f.Close();
            });
            open();
            return text;
        }

        /// <summary>The main window with the folder selected in its tree.</summary>
        private static void InMainWindow(Folder folder, Action<formMain, controlConversations, ControlMessageDetail> act)
        {
            // The using declaration disposes the form even when act throws, while Close is reached
            // only when act returns normally.
            using var form = new formMain();
            form.Show();
            // The first DoEvents lets the shown window finish loading before a folder is chosen.
            // The second lets the list fill from that folder before act looks at it.
            Application.DoEvents();
            form.Folders.SelectedFolder = folder;
            Application.DoEvents();
            act(form, form.Conversations, form.MessageDetail);
            form.Close();
        }

        /// <summary>
        /// Top-level rows carry conversations and the rows of an expanded thread carry mail items,
        /// so callers filter with OfType.
        /// </summary>
        private static List<object> Rows(controlConversations list) => list.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Tag).ToList();

        /// <summary>A left click on the cell of the item's row in the named column, as the grid gets it.</summary>
        private static void Click(controlConversations list, object item, string columnName, Point? inCell = null)
        {
            // The row is found by its tag and the column by name, ignoring hidden columns with the
            // same name. The default point (2, 2) lies just inside the cell's top left.
            var row = list.DataGrid.Rows.Cast<DataGridViewRow>().First(r => Equals(r.Tag, item));
            var column = list.DataGrid.Columns.Cast<DataGridViewColumn>().First(c => c.Name == columnName && c.Visible);
            var point = inCell ?? new Point(2, 2);
            // The grid's protected OnCellMouseClick is called directly with a left single click at
            // the point, so the same code runs that a real click would reach. DoEvents then lets
            // the effects of the click settle.
            Reflect.Call(list.DataGrid, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(column.Index, row.Index, point.X, point.Y, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0)));
            Application.DoEvents();
        }

        private static void SelectRow(controlConversations list, object item)
        {
            // This replaces the selection with this one item, and DoEvents lets the reading pane
            // load it.
            list.DataGrid.SelectedItems = new[] { item };
            Application.DoEvents();
        }

        /// <summary>Answers the message box that a timer finds open with the button of the text.</summary>
        private static void AnswerMessageBox(string button, List<string> texts = null)
        {
            // The timer must be started before the action that opens the modal box, because that
            // action returns only once the box is closed. Every 100 ms it looks for a visible form
            // whose type name contains MessageBox.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                // The timer is disposed as soon as a box is found, so it answers one box only.
                // When texts is given, it records the box's title, then clicks the button whose
                // text without its & mnemonic matches.
                timer.Dispose();
                texts?.Add(box.Text);
                AllControls(box).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            };
            timer.Start();
        }

        private static IEnumerable<Control> AllControls(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        private static void Pump(Func<bool> until, int seconds = 10)
        {
            // DoEvents runs every 20 ms until until() is true or the time is up. A timeout returns
            // silently, so it is the asserts that follow which report the failure.
            for (var end = DateTime.Now.AddSeconds(seconds); !until() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void TheInboxShowsItsConversationsWithTheirCountMeAndTheQuickFilters()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                // The first two mails thread into one conversation of two, while the third stands
                // alone and gets a note. These are the rows the counts and the filter below work
                // on.
                inbox.MailItems.Add(Mail("a@x", "Ann <ann@example.org>", Me, "Plans"));
                inbox.MailItems.Add(Mail("bb@x", Me, "ann@example.org", "Re: Plans", inReplyTo: "a@x"));
                var noted = Mail("ccc@x", "Bob <bob@example.org>", Me, "Lunch");
                inbox.MailItems.Add(noted);
                noted.Notes = "Call Bob";

                InMainWindow(inbox, (form, list, pane) =>
                {
                    var rows = Rows(list).OfType<ConversationItem>().ToList();
                    Assert.Equal(2, rows.Count);
                    var thread = rows.Single(c => c.MessageCount == 2);
                    // The cell text is taken from the list's private behaviour object, using
                    // columns it creates itself, rather than from painted cells.
                    var behaviour = Reflect.Field<object>(list, "behaviour");
                    var countColumn = (DataGridColumn)Reflect.Call(behaviour, "CreateDataGridColumn", "MessageCount");
                    Assert.Equal("2", Reflect.Call(behaviour, "GetCellText", -1, countColumn, thread));
                    var people = (DataGridColumn)Reflect.Call(behaviour, "CreateDataGridColumn", "Senders");
                    // The senders are listed in mail order by display name: the first mail's
                    // sender comes first, and the local address shows as "me".
                    Assert.Equal("Ann, me", Reflect.Call(behaviour, "GetCellText", -1, people, thread));

                    // A click on the count badge of the subject expands the thread to its mails.
                    list.DataGrid.Refresh();
                    // The Refresh before this paints the grid, and painting records the badge's
                    // rectangle. The click point is the badge's x made relative to the subject
                    // cell, plus 2, at y 3 within the cell.
                    var badge = Reflect.Field<System.Drawing.Rectangle>(behaviour, "messageCountRect");
                    var row = list.DataGrid.Rows.Cast<DataGridViewRow>().First(r => Equals(r.Tag, thread));
                    var subject = list.DataGrid.Columns["Subject"];
                    var cell = list.DataGrid.GetCellDisplayRectangle(subject.Index, row.Index, false);
                    Click(list, thread, "Subject", new Point(badge.X - cell.X + 2, 3));
                    Assert.Equal(thread, list.DataGrid.SubItemsExpandedItem);
                    // Expanding adds one row per mail of the thread, tagged with the mail item.
                    Assert.Equal(2, Rows(list).OfType<MailItem>().Count());

                    // The note filter keeps the noted conversation; a second click clears it.
                    var withNote = Reflect.Field<ToolStripMenuItem>(list, "menuItem_Filter_WithNote");
                    withNote.PerformClick();
                    Assert.Equal(new[] { "Lunch" }, Rows(list).OfType<ConversationItem>().Select(c => c.Subject));
                    withNote.PerformClick();
                    Assert.Equal(2, Rows(list).OfType<ConversationItem>().Count());
                    // Turning the filter off by toggling it leaves CurrentFilter null, not an
                    // empty filter.
                    Assert.Null(list.CurrentFilter);

                    // A double-click opens the conversation in its window.
                    var lunch = list.DataGrid.Rows.Cast<DataGridViewRow>().First(r => (r.Tag as ConversationItem)?.Subject == "Lunch");
                    SelectRow(list, lunch.Tag);
                    Reflect.Call(list.DataGrid, "OnCellDoubleClick", new DataGridViewCellEventArgs(list.DataGrid.Columns["Subject"].Index, lunch.Index));
                    // The mail window opens later than the double-click returns, so Pump waits for
                    // it before Single looks.
                    Pump(() => Application.OpenForms.OfType<formMail>().Any());
                    var window = Application.OpenForms.OfType<formMail>().Single();
                    window.Close();
                });
            });
        }

        [Fact]
        public void TheRowGlyphsFlagMarkReadAndMoveToTrash()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var first = Mail("a@x", "ann@example.org", Me, "Plans");
                var reply = Mail("bb@x", "bob@example.org", Me, "Re: Plans", inReplyTo: "a@x");
                var other = Mail("ccc@x", "bob@example.org", Me, "Lunch");
                foreach (var mail in new[] { first, reply, other })
                    inbox.MailItems.Add(mail);

                InMainWindow(inbox, (form, list, pane) =>
                {
                    var thread = Rows(list).OfType<ConversationItem>().Single(c => c.MessageCount == 2);
                    // Flagging a thread flags only its latest mail. The reply is dated 10:04
                    // against 10:03 for the first mail, so only the reply is flagged.
                    Click(list, thread, "Flag");
                    Assert.True(inbox.MailItems.Single(m => m.Id == reply.Id).Flagged);
                    Assert.False(inbox.MailItems.Single(m => m.Id == first.Id).Flagged);

                    // The Icon glyph toggles the read state of every mail in the conversation.
                    Click(list, thread, "Icon");
                    Assert.All(inbox.MailItems.Where(m => m.ConversationId == thread.ConversationId), m => Assert.False(m.IsUnread));
                    // The conversation is taken from the rows again before the second click, so
                    // that the click goes to the row the list now shows.
                    thread = Rows(list).OfType<ConversationItem>().Single(c => c.MessageCount == 2);
                    Click(list, thread, "Icon");
                    Assert.All(inbox.MailItems.Where(m => m.ConversationId == thread.ConversationId), m => Assert.True(m.IsUnread));

                    var lunch = Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "Lunch");
                    // The Trash glyph moves the mail to the trash of the same account, where it is
                    // found by subject.
                    Click(list, lunch, "Trash");
                    var trash = Program.DataStore.Folders.First(f => f.SpecialType == SpecialFolderType.Trash && f.Account == inbox.Account);
                    Assert.DoesNotContain(inbox.MailItems, m => m.Id == other.Id);
                    Assert.Contains(trash.MailItems, m => m.MimeMessage.Subject == "Lunch");
                });
            });
        }

        [Fact]
        public void TheReadingPaneShowsTheHeaderNoteAndAttachmentsAndMarksReadAfterTheInterval()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                // A nonzero interval delays marking, so the mail can be seen unread first. Pump
                // below then waits up to 5 seconds for it to become read.
                Program.Settings.MarkMessagesRead = true;
                Program.Settings.MarkInterval = 1;
                var mail = new MailItem("From: Ann <ann@example.org>\r\nTo: Me <me@example.org>\r\nCc: bob@example.org\r\nSubject: Report\r\nMessage-ID: <r@x>\r\n"
                    + "Content-Type: multipart/mixed; boundary=b\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nSee the file.\r\n--b\r\nContent-Type: text/plain; name=notes.txt\r\nContent-Disposition: attachment; filename=notes.txt\r\n\r\nnotes\r\n--b--\r\n");
                inbox.MailItems.Add(mail);
                // A note of 600 characters, longer than the 512 that the header script keeps.
                mail.Notes = new string('n', 600);
                var draft = Mail("d@x", "me@example.org", "", "Unsent");
                inbox.MailItems.Add(draft);
                // The draft flag is set once the mail is stored, and the mail has an empty To,
                // which brings both the draft prefix and the undisclosed-recipients text.
                draft.Flags |= MailFlags.Draft;

                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "Report"));
                    // The sender shows by display name, To and Cc as mailto links, and the
                    // attachment row is shown.
                    string html = pane.DocumentHtml;
                    Assert.Contains("class='from'", html);
                    Assert.Contains(">Ann<", html);
                    Assert.Contains("href='mailto:me@example.org'", html);
                    Assert.Contains("href='mailto:bob@example.org'", html);
                    Assert.Contains("notes.txt", html);
                    Assert.Contains("additional_info attachments shown", html);
                    // The header is written again to capture the script part. The note comes out
                    // cut to 512 characters, followed by an ellipsis and the closing quote.
                    var js = new System.Text.StringBuilder();
                    var handler = Reflect.Field<object>(pane, "mailBehaviorHandler");
                    ((IMessageBehaviorHandler)handler).WriteMessageHeader(pane.DisplayedMessages.Values.Single(), "r", new StringWriter(), js);
                    Assert.Contains(new string('n', 512) + "…'", js.ToString());
                    Assert.DoesNotContain(new string('n', 513), js.ToString());

                    // Read once the interval has passed.
                    var stored = inbox.MailItems.Single(m => m.Id == mail.Id);
                    Assert.True(stored.IsUnread);
                    Pump(() => !stored.IsUnread, 5);
                    Assert.False(stored.IsUnread);

                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "Unsent"));
                    Assert.Contains("[" + MailClient.Resources.UI.Controls_base.Draft + "]", pane.DocumentHtml);
                    Assert.Contains(MailClient.Resources.UI.Controls_base.UndisclosedRecipients, pane.DocumentHtml);
                });
            });
        }

        [Fact]
        public void AReadOnlyFolderKeepsItsMailsUnread()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                Program.Settings.MarkMessagesRead = true;
                // An interval of 0 would mark the mail as read at once, so if it is still unread
                // after selecting, the read-only flag is what prevented it.
                Program.Settings.MarkInterval = 0;
                inbox.MailItems.Add(Mail("a@x", "ann@example.org", Me, "Plans"));
                inbox.IsReadOnly = true;
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    Application.DoEvents();
                    Assert.True(inbox.MailItems.Single().IsUnread);
                });
            });
        }

        [Fact]
        public void ASignedMailIsShownWithWhoSignedItAndItsLinkOpensTheSignatureWindow()
        {
            InPaneWithKeys("smime.eml", pane =>
            {
                // OpenLink takes a link together with the message's key in DisplayedMessages.
                string id = pane.DisplayedMessages.Keys.Single();
                Assert.Contains("info_signed shown", pane.DocumentHtml);
                Assert.Contains("<a href='info:signed_by/'>Signed by: Ann", pane.DocumentHtml);
                Assert.Contains("S/MIME signed text.", Body(pane));
                string text = TextOfWindow<FormSignatureInfo>(() => pane.OpenLink("info:signed_by/", id));
                Assert.Contains(MailClient.Resources.Security_base.SignatureValid, text);
            });
        }

        [Fact]
        public void AMailEncryptedToAKeyNotKeptShowsTheEncryptionWarningWhoseLinkTellsWhomItIsFor()
        {
            InPaneWithKeys("dana.eml", pane =>
            {
                // None of the copied keys decrypts this mail, so the pane shows the warning and
                // does not ask for a passphrase.
                Assert.Contains("info_encryption_warning shown", pane.DocumentHtml);
                Assert.DoesNotContain("info_encryption_password shown", pane.DocumentHtml);
                string text = TextOfWindow<FormEncryptionInfo>(() => pane.OpenLink("info:encryption_warning/", pane.DisplayedMessages.Keys.Single()));
                Assert.Contains("9F13FEA998CB0083", text);
            });
        }

        [Fact]
        public void AnInlinePgpBlockIsShownAsItsTextUnderItsNoticeWhoseLinkOpensItsWindow()
        {
            InPaneWithKeys("inline.eml", pane =>
            {
                // Before decryption, the body frame holds the PGP stylesheet, and the signed block
                // shows as a notice followed by its text, with no armour.
                Assert.Contains("<style id='pgp_css'>", Body(pane));
                Assert.Contains("Hello,<br/><br/><div class='pgp_notice'><span class='pgp_icon image_sign'></span>", Body(pane));
                Assert.Contains("Signed by: Ann &lt;ann@example.com&gt;</a></div>Inline signed text.", Body(pane));
                // The encrypted block waits for its key's passphrase, asked from the password banner's link.
                Assert.Contains("info_encryption_password shown", pane.DocumentHtml);
                // The callback is registered before the link opens the password dialog. It types
                // the passphrase and confirms.
                Reflect.WhenOpen<FormPasswordInputDialog>(f =>
                {
                    Reflect.Field<MailClient.Common.UI.Controls.ControlTextBox.ControlTextBox>(f, "maskedTextPassword").Text = "secret";
                    Reflect.Field<Button>(f, "buttonOk").PerformClick();
                });
                pane.OpenLink("info:encryption_password/", pane.DisplayedMessages.Keys.Single());
                // Decryption finishes later, so Pump waits for the decrypted text. After that no
                // armour header is left, and the signed notice's pgp: link is taken from the body.
                Pump(() => Body(pane).Contains("Inline secret text."));
                Assert.DoesNotContain("BEGIN PGP", Body(pane));
                string link = System.Text.RegularExpressions.Regex.Match(Body(pane), "href='(pgp:signed_by/[^']*)'").Groups[1].Value;
                string text = TextOfWindow<FormSignatureInfo>(() => pane.OpenLink(link, pane.DisplayedMessages.Keys.Single()));
                Assert.Contains(MailClient.Resources.Security_base.SignatureValid, text);
                Assert.Contains("ann@example.com", text);
            });
        }

        [Fact]
        public void TheBannersActionsUnblockWhitelistSendTheReceiptAndUnsubscribe()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var smtpPort = Environment.GetEnvironmentVariable("MAILIM_SMTP_PORT");
                var maildir = Environment.GetEnvironmentVariable("MAILIM_SMTP_MAILDIR");
                Assert.False(string.IsNullOrEmpty(smtpPort), "MAILIM_SMTP_PORT names the SMTP stand-in (.ci/test starts it)");
                var local = Program.AccountManager.DefaultLocalAccount;
                local.MailConfiguration.SmtpServer = "127.0.0.1";
                local.MailConfiguration.SmtpPort = int.Parse(smtpPort);
                Program.Settings.SendImmediately = true;

                // This mail asks for a read receipt, names a mailto unsubscribe address and holds
                // an external image. News has a web unsubscribe address and Plain has neither. The
                // two Photos mails thread together, each with an image and each from a different
                // sender.
                var pictures = Mail("p@x", "ann@example.org", Me, "Pictures", "Disposition-Notification-To: ann@example.org\r\nList-Unsubscribe: <mailto:leave@lists.example.org?subject=unsubscribe>\r\n",
                    "<img src='http://pictures.example.org/a.png'>");
                inbox.MailItems.Add(pictures);
                var web = Mail("w@x", "news@example.org", Me, "News", "List-Unsubscribe: <https://lists.example.org/leave>\r\n");
                inbox.MailItems.Add(web);
                var plain = Mail("n@x", "bob@example.org", Me, "Plain");
                inbox.MailItems.Add(plain);
                inbox.MailItems.Add(Mail("ph@x", "carol@example.org", Me, "Photos", body: "<img src='http://pictures.example.org/c.png'>"));
                inbox.MailItems.Add(Mail("phr@x", "dave@example.org", Me, "Re: Photos", body: "<img src='http://pictures.example.org/d.png'>", inReplyTo: "ph@x"));

                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "Pictures"));
                    string id = pane.DisplayedMessages.Keys.Single();
                    var info = (MailDisplayInfo)pane.DisplayedMessages[id];
                    Assert.Contains("info_unsafe_content shown", pane.DocumentHtml);
                    Assert.Contains("info_receipt shown", pane.DocumentHtml);
                    // The external image is blocked, so its host does not appear in the body.
                    Assert.DoesNotContain("pictures.example.org", Body(pane));

                    // info:unsafe/ unblocks this one mail and records that in the mail's flags.
                    // info:unsafe_always/ adds the sender to the whitelist contacts folder.
                    pane.OpenLink("info:unsafe/", id);
                    Assert.True(info.DisplayUnsafeContent);
                    Assert.True((info.MailItem.Flags & MailFlags.UnsafeContentUnblocked) != 0);

                    pane.OpenLink("info:unsafe_always/", id);
                    Assert.Contains(Program.AccountManager.UnsafeContentWhitelistFolder.ContactItems, c => c.Card.Emails.Contains("ann@example.org"));

                    // The number of delivered files before sending, or 0 while the new directory
                    // does not exist yet, lets Pump wait for one more.
                    int before = Directory.Exists(Path.Combine(maildir, "new")) ? Directory.GetFiles(Path.Combine(maildir, "new")).Length : 0;
                    pane.OpenLink("info:receipt_send/", id);
                    Pump(() => Directory.Exists(Path.Combine(maildir, "new")) && Directory.GetFiles(Path.Combine(maildir, "new")).Length > before);
                    Assert.Contains(Directory.GetFiles(Path.Combine(maildir, "new")).Select(File.ReadAllText), text => text.Contains("Read: Pictures"));

                    pane.OpenLink("info:receipt_dismiss/", id);
                    // Dismissing the receipt sets OutNoMDNSentFlagged on the mail.
                    Assert.True((info.MailItem.Flags & MailFlags.OutNoMDNSentFlagged) != 0);

                    // By mail: the request goes out through the SMTP server.
                    AnswerMessageBox("Yes");
                    // The Yes answer comes from the timer started just before this call, which
                    // returns only once the box is closed.
                    pane.OpenLink("info:unsubscribe/", id);
                    Pump(() => Directory.GetFiles(Path.Combine(maildir, "new")).Select(File.ReadAllText).Any(t => t.Contains("leave@lists.example.org")));
                    Assert.Contains(Directory.GetFiles(Path.Combine(maildir, "new")).Select(File.ReadAllText), t => t.Contains("leave@lists.example.org"));

                    // By web: the system browser (xdg-open) gets the address.
                    TestFolders.WithOpener(opened =>
                    {
                        SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "News"));
                        AnswerMessageBox("Yes");
                        pane.OpenLink("info:unsubscribe/", pane.DisplayedMessages.Keys.Single());
                        Pump(() => File.Exists(opened));
                        Assert.Contains("https://lists.example.org/leave", File.ReadAllText(opened));
                    });

                    // No List-Unsubscribe header: it can't be done.
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.Subject == "Plain"));
                    // Without a List-Unsubscribe header the box offers only OK. Its title is
                    // recorded and must contain the unable-to-unsubscribe text.
                    var texts = new List<string>();
                    AnswerMessageBox("OK", texts);
                    pane.OpenLink("info:unsubscribe/", pane.DisplayedMessages.Keys.Single());
                    Assert.Contains(texts, t => t.Contains(MailClient.Resources.UI.Controls_base.UnableToUnsubscribe));

                    // Whitelisting a sender shows the content of that sender's mails only.
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single(c => c.MessageCount == 2));
                    // The shown mails are keyed by sender address. The whitelist link goes with
                    // the first sender's message id, so the reply from the other sender stays
                    // blocked.
                    var shown = pane.DisplayedMessages.ToDictionary(d => ((MailDisplayInfo)d.Value).MailEnvelope.From.Address, d => (MailDisplayInfo)d.Value);
                    pane.OpenLink("info:unsafe_always/", pane.DisplayedMessages.Single(d => d.Value == shown["carol@example.org"]).Key);
                    Assert.True(shown["carol@example.org"].DisplayUnsafeContent);
                    Assert.False(shown["dave@example.org"].DisplayUnsafeContent);
                });
            });
        }

        [Fact]
        public void TheMessageMenuRepliesMarksMovesAndDeletes()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                var mail = Mail("a@x", "ann@example.org", Me, "Plans");
                inbox.MailItems.Add(mail);
                // A second mail folder in the same account, so the move dialog has somewhere to
                // move to.
                var projects = new Folder(inbox.Account, "Projects", ItemType.Mail);
                Program.DataStore.Add(projects);

                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    string id = pane.DisplayedMessages.Keys.Single();
                    // Item asks GetMessageMenu for the menu again on every lookup.
                    ToolStripItem Item(string text) => pane.GetMessageMenu(id).Items.Cast<ToolStripItem>().First(i => i.Text == text);
                    var stored = inbox.MailItems.Single();

                    // Shown, so read (MarkInterval 0).
                    Assert.False(stored.IsUnread);
                    Item(MailClient.Resources.UI.Controls_base.MarkAsUnread).PerformClick();
                    Assert.True(stored.IsUnread);
                    Item(MailClient.Resources.UI.Controls_base.MarkAsRead).PerformClick();
                    Assert.False(stored.IsUnread);
                    Item(MailClient.Resources.UI.Controls_base.FollowUp).PerformClick();
                    Assert.True(stored.Flagged);

                    Item(MailClient.Resources.UI.Controls_base.Reply).PerformClick();
                    Pump(() => Application.OpenForms.OfType<formSendMail>().Any());
                    var reply = Application.OpenForms.OfType<formSendMail>().Single();
                    reply.Close();

                    Item(MailClient.Resources.UI.Controls_base.ViewSource).PerformClick();
                    var source = Application.OpenForms.OfType<formSource>().Single();
                    Assert.Contains("Message-ID: <a@x>", source.SourceText);
                    source.Close();

                    // The folder dialog: Cancel leaves the mail where it is.
                    UiThread.CloseDialogsDuring(() => Item(MailClient.Resources.UI.Controls_base.MoveToFolder).PerformClick());
                    Assert.Single(inbox.MailItems);

                    Item(MailClient.Resources.UI.Controls_base.Delete).PerformClick();
                    // Deleting finishes later, so Pump waits for the inbox to empty.
                    Pump(() => inbox.MailItems.Count == 0);
                    Assert.Empty(inbox.MailItems);
                });
            });
        }

        [Fact]
        public void TheMessageMenuForwardsAsAttachmentShowsTheHeaderAndMakesATask()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(Mail("a@x", "ann@example.org", Me, "Plans"));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    var menu = pane.GetMessageMenu(pane.DisplayedMessages.Keys.Single()).Items.Cast<ToolStripItem>().ToList();
                    ToolStripItem Item(string text) => menu.First(i => i.Text == text);
                    Assert.Contains(MailClient.Resources.UI.Controls_base.ForwardAsOriginal, menu.Select(i => i.Text));
                    Assert.Contains(MailClient.Resources.UI.Controls_base.Resend, menu.Select(i => i.Text));

                    Item(MailClient.Resources.UI.Controls_base.ForwardAsAttachment).PerformClick();
                    Pump(() => Application.OpenForms.OfType<formSendMail>().Any());
                    var composer = Application.OpenForms.OfType<formSendMail>().Single();
                    // Forwarding as an attachment attaches the mail as an .eml file named after
                    // its subject: "Plans" gives "Plans.eml".
                    Assert.Equal("Plans.eml", Reflect.Field<List<MailClient.Mail.Attachment>>(composer, "attachments").Single().FileName);
                    composer.Close();

                    Item(MailClient.Resources.UI.Controls_base.ViewHeader).PerformClick();
                    var header = Application.OpenForms.OfType<formSource>().Single();
                    Assert.Contains("Subject: Plans", header.SourceText);
                    Assert.Contains("Content-Type: text/html; charset=utf-8", header.SourceText);
                    header.Close();
                    var labels = new List<string>();
                    // CloseDialogsDuring returns what it saw of the dialogs it closed, which must
                    // include the properties title. The callback collects the texts of the
                    // properties list's rows, of which the first four must be Subject, From, To
                    // and Date.
                    Assert.Contains(MailClient.Resources.UI.Forms.Properties, UiThread.CloseDialogsDuring(() => Item(MailClient.Resources.UI.Forms.Properties).PerformClick(),
                        dialog => labels.AddRange((dialog as FormMessageProperties)?.Items.Cast<ListViewItem>().Select(i => i.Text) ?? new string[0])));
                    Assert.Equal(new[] { "Subject", "From", "To", "Date" }, labels.Take(4));
                    Assert.Contains("Folder", labels);

                    Item(MailClient.Resources.UI.Controls_base.CreateTask).PerformClick();
                    var task = Application.OpenForms.OfType<formTask>().Single();
                    task.Close();
                });
            });
        }

        [Fact]
        public void EnterOpensEachSelectedConversationAndAsksFirstWhenThereAreMany()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                // Eleven mails with ids a@x, aa@x and so on, so each stands alone and has its own
                // Date minute, from 10:03 to 10:13.
                for (int n = 0; n < 11; n++)
                    inbox.MailItems.Add(Mail(new string('a', n + 1) + "@x", "ann@example.org", Me, "Plan " + n));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    // Selects the first rows, then sends Enter through the list's ProcessCmdKey,
                    // the route a real key press takes.
                    void Enter(int rows)
                    {
                        list.DataGrid.Focus();
                        foreach (DataGridViewRow row in list.DataGrid.Rows)
                            row.Selected = row.Index < rows;
                        Reflect.Call(list, "ProcessCmdKey", new Message(), Keys.Enter);
                        Application.DoEvents();
                    }
                    var texts = new List<string>();
                    AnswerMessageBox("No", texts);
                    // With all eleven selected the list asks first, and the No answer opens none
                    // of them.
                    Enter(11);
                    Assert.Equal(MailClient.Resources.UI.Mail.TooManyMessages, Assert.Single(texts));
                    Assert.Empty(Application.OpenForms.OfType<formMail>());

                    // The first two rows open "Plan 10" (10:13) and "Plan 9" (10:12), the two
                    // newest mails. The titles are sorted as text before the comparison.
                    Enter(2);
                    var opened = Application.OpenForms.OfType<formMail>().ToList();
                    Assert.Equal(new[] { "Plan 10", "Plan 9" }, opened.Select(f => f.Text).OrderBy(t => t));
                    opened.ForEach(f => f.Close());
                });
            });
        }

        [Fact]
        public void FindAndHighlightWorkOnThePanesDocument()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(Mail("a@x", "ann@example.org", Me, "Plans", body: "The budget is the budget."));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    Reflect.WhenOpen<FormWebBrowserSearch>(search =>
                    {
                        search.SearchText = "budget";
                        // In the header's preview and in the body's frame.
                        Assert.Equal(4, pane.WebBrowser.Browser.FindCount);
                        search.SearchText = "holiday";
                        Assert.Equal(0, pane.WebBrowser.Browser.FindCount);
                        search.Close();
                    });
                    // Find opens the search window, and its WhenOpen callback runs the checks.
                    // Once that window is closed the browser's find text is null.
                    pane.Find();
                    Assert.Null(pane.WebBrowser.Browser.FindText);

                    // With false, HighlightText keeps an action to run after the next load and
                    // puts the highlighting script into the document.
                    pane.HighlightText(new[] { "budget" }, false);
                    Assert.NotNull(Reflect.Field<object>(pane, "afterLoadSearchTextAction"));
                    Assert.Contains("function getHighlightor", pane.DocumentHtml);
                });
            });
        }

        [Fact]
        public void AMessagesFrameMarksItsMailReadAndItsLinksOpenAsTheirKindsDo()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                Program.Settings.MarkMessagesRead = true;
                Program.Settings.MarkInterval = 0;
                inbox.MailItems.Add(Mail("a@x", "ann@example.org", Me, "Plans", body: "Ask <a href='mailto:bob@example.org'>Bob</a>, see <a href='https://example.org/x'>x</a> or <a href='file:///etc/hosts'>hosts</a>"));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    string id = pane.DisplayedMessages.Keys.Single();
                    // The interval is 0, so showing the mail marks it as read at once.
                    Assert.False(inbox.MailItems.Single().IsUnread);
                    var frame = pane.WebBrowser.Browser.GetFrame("message:" + id + "/");
                    Assert.Contains("mailto:bob@example.org", frame.Html);

                    // linkClick is the frame's, not the page's; a click in the frame focuses its message.
                    object[] click = { PageCall.Rect(30, 8, 20, 12), "mailto:bob@example.org", "Bob", true, id };
                    PageCall.Send(pane.WebBrowser.Browser.GetMainFrame(), "linkClick", click);
                    Application.DoEvents();
                    Assert.Empty(Application.OpenForms.OfType<formSendMail>());
                    // A click is the frame's linkClick, then the browser's navigation to the link: one composer for a mailto.
                    void ClickLink(string href, string text)
                    {
                        // The frame gets linkClick with the link's rectangle, address, text and
                        // message id, and LoadUrl then acts as the navigation that follows a
                        // click.
                        PageCall.Send(frame, "linkClick", PageCall.Rect(30, 8, 20, 12), href, text, true, id);
                        frame.LoadUrl(href);
                    }
                    ClickLink("mailto:bob@example.org", "Bob");
                    Pump(() => Application.OpenForms.OfType<formSendMail>().Any());
                    Application.DoEvents();
                    Application.OpenForms.OfType<formSendMail>().Single().Close();
                    // The click in the frame leaves that frame focused.
                    Assert.Same(frame, pane.WebBrowser.Browser.GetFocusedFrame());

                    // A web link opens in the system browser; a file link is asked about first (No: not opened).
                    TestFolders.WithOpener(opened =>
                    {
                        ClickLink("https://example.org/x", "x");
                        Pump(() => File.Exists(opened));
                        var texts = new List<string>();
                        AnswerMessageBox("No", texts);
                        ClickLink("file:///etc/hosts", "hosts");
                        Pump(() => texts.Count > 0);
                        Assert.Equal(new[] { MailClient.Resources.UI.Controls_base.OpeningDangerousLink }, texts);
                        // The opener received only the web address, followed by a newline. The
                        // file link, answered No, added nothing.
                        Assert.Equal("https://example.org/x\n", File.ReadAllText(opened));
                    });
                });
            });
        }

        [Fact]
        public void ThePagesCallsOnAnAttachmentAHeaderAndAPinchReachTheirHandlers()
        {
            InPaneWithFile((inbox, pane, id, page, menu) =>
            {
                // attachmentContextMenu(ids, x, y, width, height, count, cloud): the menu under the attachment, Remove offered.
                Assert.True(menu.Visible);
                Assert.Contains(MailClient.Resources.UI.Controls_base.Remove, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // The menu's top is the bottom of the attachment's rectangle: y 100 plus height 18
                // gives 118, at x 20 in the browser, turned into screen coordinates.
                Assert.Equal(pane.WebBrowser.PointToScreen(new Point(20, 118)).Y, menu.Top);
                menu.Close();

                // headerContextMenu(message id, x, y): the message's menu.
                PageCall.Send(page, "headerContextMenu", id, 40.0, 10.0);
                var messageMenu = Reflect.Field<ContextMenuStrip>(pane, "menuMessage");
                Assert.True(messageMenu.Visible);
                Assert.Equal(MailClient.Resources.UI.Controls_base.Reply, messageMenu.Items[0].Text);
                messageMenu.Close();

                // touchZoomChanging.call({ zoom }): the page's zoom.
                PageCall.Send(page, "touchZoomChanging", 1.5);
                Assert.Equal(1.5, pane.Zoom);
            });
        }

        /// <summary>
        /// On the UI thread: a mail with the attachment notes.txt selected in the main window's
        /// pane, its attachment selected and right-clicked in the page, for look (the inbox, the
        /// pane, the mail's id, the page and the attachment menu).
        /// </summary>
        private static void InPaneWithFile(Action<Folder, ControlMessageDetail, string, Xilium.CefGlue.CefFrame, ContextMenuStrip> look)
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(new MailItem("From: ann@example.org\r\nTo: me@example.org\r\nSubject: File\r\nMessage-ID: <f@x>\r\nContent-Type: multipart/mixed; boundary=b\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nSee it.\r\n"
                    + "--b\r\nContent-Type: text/plain; name=notes.txt\r\nContent-Disposition: attachment; filename=notes.txt\r\n\r\nnotes\r\n--b--\r\n"));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    string id = pane.DisplayedMessages.Keys.Single();
                    var page = pane.WebBrowser.Browser.GetMainFrame();
                    // Attachment ids are the message id followed by /0 for its first attachment.
                    // The attachment is reported as selected before its menu is asked for.
                    PageCall.Send(page, "selectedAttachmentsChanged", id + "/0");
                    PageCall.Send(page, "attachmentContextMenu", id + "/0", 20.0, 100.0, 80.0, 18.0, 1.0, false);
                    look(inbox, pane, id, page, Reflect.Field<ContextMenuStrip>(pane, "menuAttachment"));
                });
            });
        }

        [Fact]
        public void RemovingTheSelectedAttachmentShowsTheMailKeptWithoutIt()
        {
            InPaneWithFile((inbox, pane, id, page, menu) =>
            {
                AnswerMessageBox("Yes");
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == MailClient.Resources.UI.Controls_base.Remove).PerformClick();
                // Pump waits until the pane no longer shows the file. The stored mail has then
                // lost its attachment and is the one on display, under its id.
                Pump(() => !pane.DocumentHtml.Contains("notes.txt"));
                Assert.False(inbox.MailItems.Single().HasAttachments);
                Assert.DoesNotContain("notes.txt", pane.DocumentHtml);
                Assert.Equal(inbox.MailItems.Single().Id, pane.DisplayedMessages.Keys.Single());
            });
        }

        [Fact]
        public void AMailtoLinkOpensTheComposerAndAnAddressShowsItsBalloon()
        {
            UiThread.Run(() =>
            {
                var inbox = Start();
                inbox.MailItems.Add(Mail("a@x", "Ann <ann@example.org>", Me, "Plans"));
                InMainWindow(inbox, (form, list, pane) =>
                {
                    SelectRow(list, Rows(list).OfType<ConversationItem>().Single());
                    // The composer is looked up right after OpenLink, with no Pump, so it is
                    // already open when the call returns.
                    pane.OpenLink("mailto:bob@example.org", pane.DisplayedMessages.Keys.Single());
                    var composer = Application.OpenForms.OfType<formSendMail>().Single();
                    composer.Close();

                    // The page's contactMailEnter.call(link, rect) for the sender's link: its innerHTML, innerText, href and className, then the rectangle.
                    PageCall.Send(pane.WebBrowser.Browser.GetMainFrame(), "contactMailEnter", "Ann", "Ann", "mailto:ann@example.org", "mail_address", PageCall.Rect(10, 10, 40, 12));
                    // The balloon is the contact details sidebar for the address taken from the
                    // href.
                    var balloon = Assert.IsType<ControlSidebarContactDetails>(pane.BalloonManager.CurrentBalloon);
                    Assert.Equal("ann@example.org", balloon.Address.Address);
                });
            });
        }
    }
}
