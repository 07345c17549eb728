/*
 * Tests the local mail store end to end on a started program. Mail is added to special folders of
 * the default local account, then changed, moved, deleted or sent. The program is then started
 * again on the same data folder to check what was kept on disk. Start returns the data folder, so
 * a second call reopens it. Mail builds raw message text, letting each test choose message ids,
 * senders, threading headers and dates. Undoable commands, sending through a small in-process SMTP
 * server, contact lookup, and the keeping of snippets, templates and settings are covered too.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Common.UI;
using MailClient.Storage;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Application.Snippet;
using MailClient.Storage.Application.Template;
using MailClient.Storage.Mail;
using MailClient.Storage.Mail.Query;
using MailClient.UI.Commands;
using MailClient.UI.Mail;
using Xunit;

namespace MailClient.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// With no folder given, StartProgram picks a new "storage" folder. Passing the returned
        /// path back restarts the program on the same stored data.
        /// </summary>
        private static string Start(string dataFolder = null)
        {
            dataFolder = TestFolders.StartProgram("storage", dataFolder);
            return dataFolder;
        }

        /// <summary>
        /// Always reads from the default local account's folder cache, so these tests never involve
        /// any other account.
        /// </summary>
        private static Folder Special(SpecialFolderType type) => Program.AccountManager.DefaultLocalAccount.FolderCache.GetSpecialFolder(type, true);

        private static MailItem Mail(string id, string subject, string from = "ann@example.com", string inReplyTo = null, string date = "Mon, 14 Dec 2026 08:00:00 +0000")
        {
            // Threading headers are added only when inReplyTo is given, and In-Reply-To and
            // References then hold the same single id. The empty CRLF line that follows ends the
            // headers.
            var reply = inReplyTo == null ? string.Empty : $"In-Reply-To: {inReplyTo}\r\nReferences: {inReplyTo}\r\n";
            return new MailItem($"From: {from}\r\nTo: me@example.com\r\nSubject: {subject}\r\nDate: {date}\r\nMessage-ID: {id}\r\n{reply}\r\nHello {subject}\r\n");
        }

        [Fact]
        public void MailIsKeptAsEmlWithItsFlagsAcrossStarts()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                var mail = Mail("<1@example.com>", "Kept");
                Special(SpecialFolderType.Inbox).MailItems.Add(mail);
                // The flag and note are set after Add, so the test shows that changes to an item
                // already in the store are saved too.
                mail.Flagged = true;
                mail.Notes = "call back";

                Start(data);
                var again = Assert.Single(Special(SpecialFolderType.Inbox).MailItems);
                Assert.Equal("Kept", again.Subject);
                Assert.True(again.Flagged);
                // Nothing marked the item read, so it must still be unread after the restart.
                Assert.True(again.IsUnread);
                Assert.Equal("call back", again.Notes);
                // Setting a note must raise HasNote in ItemFlags as well as filling Notes.
                Assert.True((again.ItemFlags & ItemFlags.HasNote) != 0);
                // One stored message must mean exactly one .eml file anywhere under the data
                // folder.
                Assert.Single(Directory.GetFiles(data, "*.eml", SearchOption.AllDirectories));
            });
        }

        [Fact]
        public void TheSenderWhitelistIsKeptInNoAccountAndContactsAreFoundByAddress()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                // Ann goes into the whitelist folder and Bob into the local contacts folder. After
                // the restart the whitelist must still hold Ann, belong to no account and be
                // absent from the account's folder list.
                Program.AccountManager.UnsafeContentWhitelistFolder.ContactItems.Add(new MailClient.Storage.Application.Contact.ContactItem(MailClient.VObject.VCard.ParseCards("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Ann\r\nEMAIL:ann@example.com\r\nEND:VCARD\r\n").First()));
                var contacts = Special(SpecialFolderType.Contacts);
                contacts.ContactItems.Add(new MailClient.Storage.Application.Contact.ContactItem(MailClient.VObject.VCard.ParseCards("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Bob\r\nEMAIL:bob@example.com\r\nEND:VCARD\r\n").First()));

                Start(data);
                var whitelist = Program.AccountManager.UnsafeContentWhitelistFolder;
                Assert.Null(whitelist.Account);
                Assert.DoesNotContain(whitelist, Program.AccountManager.DefaultLocalAccount.FolderCache.Folders);
                Assert.Equal("ann@example.com", Assert.Single(whitelist.ContactItems).Card.Emails.Single());
                Assert.Equal("Bob", Assert.Single(Program.AccountManager.FindContactByEmailAndDisplayName("BOB@example.com", null, true)).BaseCaption);
                Assert.Empty(Program.AccountManager.FindContactByEmailAndDisplayName("bob@example.com", "Robert", false));
                Assert.Empty(Program.AccountManager.FindContactByEmailAndDisplayName("ann@example.com", null, true));
            });
        }

        [Fact]
        public void ConversationViewGroupsByReferencesAndFollowsTheStore()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = Special(SpecialFolderType.Inbox);
                // Three messages are added: b answers a, and c stands alone. Their dates make b
                // the newest, then a, then c.
                inbox.MailItems.Add(Mail("<a@example.com>", "Lunch", date: "Mon, 14 Dec 2026 08:00:00 +0000"));
                inbox.MailItems.Add(Mail("<b@example.com>", "Re: Lunch", "bob@example.com", "<a@example.com>", "Mon, 14 Dec 2026 09:00:00 +0000"));
                inbox.MailItems.Add(Mail("<c@example.com>", "Other", date: "Mon, 14 Dec 2026 07:00:00 +0000"));

                // The newest-first received-date sort puts the Lunch thread (a and b) before Other
                // (c), giving message counts 2 then 1. The thread shows the newest subject and
                // lists both senders in order.
                using var view = inbox.CreateConversationView(null, CancellationToken.None, ViewModifiers.Default, MailSort.ReceivedDate.ReverseDirection());
                Assert.Equal(new[] { 2, 1 }, view.Select(c => c.MessageCount));
                Assert.Equal("Re: Lunch", view[0].Subject);
                Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, view[0].Senders.Select(p => p.Address.Address));

                int resets = 0;
                // Counts only Reset notifications, to show that adding to the folder after the
                // view is built reaches the view.
                view.CollectionChanged += (s, e) => resets += e.Action == NotifyCollectionChangedAction.Reset ? 1 : 0;
                inbox.MailItems.Add(Mail("<d@example.com>", "Re: Other", inReplyTo: "<c@example.com>"));
                Assert.True(resets > 0);
                // d answers c, so each conversation now holds two messages.
                Assert.Equal(new[] { 2, 2 }, view.Select(c => c.MessageCount));
            });
        }

        [Fact]
        public void DeleteGoesToTrashThenLeavesTheStoreAndMoveKeepsTheMessage()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                var inbox = Special(SpecialFolderType.Inbox);
                // A plain user folder of the local account, added to the data store so that mail
                // can be moved into it.
                var other = new Folder(Program.AccountManager.DefaultLocalAccount, "Projects", ItemType.Mail);
                Program.DataStore.Add(other);
                var mail = Mail("<m@example.com>", "Move me");
                inbox.MailItems.Add(mail);

                // Move changes the Folder of the same item. Copy returns a new item with the same
                // message, placed back in the inbox.
                inbox.MailItems.Move(mail, other, CancellationToken.None);
                var copy = other.MailItems.Copy(mail, inbox, CancellationToken.None);
                Assert.Same(other, mail.Folder);
                Assert.Equal(mail.Message, copy.Message);

                // A first delete from a normal folder moves the item to Trash. Deleting it again
                // from Trash removes it from the store, leaving Folder null.
                other.MailItems.Delete(mail, false, CancellationToken.None);
                Assert.Equal(SpecialFolderType.Trash, mail.Folder.SpecialType);
                mail.Folder.MailItems.Delete(mail, false, CancellationToken.None);
                Assert.Null(mail.Folder);

                var readOnly = new Folder(Program.AccountManager.DefaultLocalAccount, "Locked", ItemType.Mail) { IsReadOnly = true };
                Program.DataStore.Add(readOnly);
                // Moving into a read-only folder throws OperationException, and the copy stays in
                // the inbox.
                Assert.Throws<OperationException>(() => inbox.MailItems.Move(copy, readOnly, CancellationToken.None));

                // After the restart only the copy remains: Trash is empty and a single .eml file
                // is left.
                Start(data);
                Assert.Empty(Special(SpecialFolderType.Trash).MailItems);
                Assert.Single(Special(SpecialFolderType.Inbox).MailItems);
                Assert.Single(Directory.GetFiles(data, "*.eml", SearchOption.AllDirectories));
            });
        }

        [Fact]
        public void JunkBlocksTheSenderAndUndoAndBackToInboxUnblock()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = Special(SpecialFolderType.Inbox);
                var mail = Mail("<s@example.com>", "Offer", "spam@spam.example");
                inbox.MailItems.Add(mail);

                // SpamAndBlackListDomain moves the item to the spam folder, marks it read and
                // blocks the sender's domain as "@spam.example".
                CommonOperations.MoveToSpam(new[] { mail }, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListDomain);
                Assert.Equal(SpecialFolderType.SpamFolder, mail.Folder.SpecialType);
                Assert.False(mail.IsUnread);
                Assert.Contains("@spam.example", Program.Settings.BlockedSenders);

                // LastUndoable is the spam move just made. Undoing it restores the folder, the
                // unread state and the blocked list.
                MailCommand.LastUndoable.Undo();
                Assert.Same(inbox, mail.Folder);
                Assert.True(mail.IsUnread);
                Assert.DoesNotContain("@spam.example", Program.Settings.BlockedSenders);

                CommonOperations.MoveToSpam(new[] { mail }, MoveToSpamCommand.MoveToSpamType.SpamAndBlackListEmail);
                // This time the full address is blocked. InboxAndRemoveBlackListEmail moves the
                // item back and removes that entry, leaving the list empty.
                CommonOperations.MoveToInbox(new[] { mail }, MoveOutFromSpamCommand.MoveToInboxType.InboxAndRemoveBlackListEmail);
                Assert.Same(inbox, mail.Folder);
                Assert.Empty(Program.Settings.BlockedSenders);

                CommonOperations.MoveToArchive(new[] { mail });
                Assert.Equal(SpecialFolderType.Archive, mail.Folder.SpecialType);
            });
        }

        [Fact]
        public void TrashCommandMovesWithUndoAndDeletesForGoodFromTrash()
        {
            UiThread.Run(() =>
            {
                Start();
                var inbox = Special(SpecialFolderType.Inbox);
                var mail = Mail("<t@example.com>", "Old");
                inbox.MailItems.Add(mail);

                // With true as the first argument the command moves the item to Trash and
                // registers an undo. With false, as used below, the item is deleted outright and
                // no undoable command is left.
                BaseMoveToTrashCommandFactory.Create(new[] { mail }, true, false, true, Program.LongOperationService, true, null).SetUndoIfPossibleAndExecute();
                Assert.Equal(SpecialFolderType.Trash, mail.Folder.SpecialType);
                MailCommand.LastUndoable.Undo();
                Assert.Same(inbox, mail.Folder);

                BaseMoveToTrashCommandFactory.Create(new[] { mail }, false, false, true, Program.LongOperationService, true, null).SetUndoIfPossibleAndExecute();
                Assert.Null(mail.Folder);
                Assert.Null(MailCommand.LastUndoable);
            });
        }

        [Fact]
        public void SendHandsTheOutboxToTheAccountsSmtpServer()
        {
            // Port 0 lets the system choose a free loopback port, which the account is pointed at
            // below. ReceiveOne runs on a pool thread because AcceptTcpClient blocks while the UI
            // thread sends.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = Task.Run(() => ReceiveOne(listener));
            try
            {
                UiThread.Run(() =>
                {
                    Start();
                    var account = Program.AccountManager.DefaultLocalAccount;
                    account.MailConfiguration.SmtpServer = "127.0.0.1";
                    account.MailConfiguration.SmtpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                    var mail = Mail("<out@example.com>", "Outgoing", "me@example.com");
                    Special(SpecialFolderType.Outbox).MailItems.Add(mail);
                    // Adding an item to the Outbox marks it PendingSend.
                    Assert.Equal(MailSyncState.PendingSend, mail.SyncState);

                    // After sending, the outbox is empty and the item sits in the Sent folder.
                    account.Send();
                    Assert.Empty(Special(SpecialFolderType.Outbox).MailItems);
                    Assert.Equal(SpecialFolderType.Sent, mail.Folder.SpecialType);
                });
                // Waits up to 20 seconds for the session to end with QUIT or a closed stream. The
                // recorded text must contain the recipient taken from To and the Subject header
                // sent inside DATA.
                Assert.True(received.Wait(TimeSpan.FromSeconds(20)));
                Assert.Contains("RCPT TO:<me@example.com>", received.Result);
                Assert.Contains("Subject: Outgoing", received.Result);
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                listener.Stop();
            }
        }

        /// <summary>Answers one SMTP session as a server that takes every message; gives what the client said.</summary>
        private static string ReceiveOne(TcpListener listener)
        {
            // Only one connection is ever accepted; a second client would never be answered.
            using var client = listener.AcceptTcpClient();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            var said = new StringBuilder();
            // The server speaks first with a 220 greeting, as SMTP requires.
            writer.WriteLine("220 test ESMTP");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                said.AppendLine(line);
                string command = line.ToUpperInvariant();
                if (command.StartsWith("EHLO") || command.StartsWith("HELO"))
                    writer.WriteLine("250 test");
                else if (command.StartsWith("DATA"))
                {
                    writer.WriteLine("354 go on");
                    // Message lines are recorded until the lone "." terminator, and dot-stuffed
                    // lines are kept as sent.
                    for (string data; (data = reader.ReadLine()) != null && data != ".";)
                        said.AppendLine(data);
                    writer.WriteLine("250 kept");
                }
                else if (command.StartsWith("QUIT"))
                {
                    writer.WriteLine("221 bye");
                    break;
                }
                else
                    writer.WriteLine("250 ok");
            }
            // Returns on QUIT or at the end of the stream. The text holds every command and
            // message line, each ending in a newline.
            return said.ToString();
        }

        [Fact]
        public void SnippetsTemplatesAndSettingsAreKeptInTheDataFolder()
        {
            UiThread.Run(() =>
            {
                string data = Start();
                // Adds a signature with HTML and CSS and a quick text; the quick text's returned
                // instance supplies the UniqueId looked up after the restart.
                Program.Snippets.Add(new Snippet(SnippetType.Signature, "Work", "<b>Ann</b>", "b { color: red }"));
                var quick = Program.Snippets.AddAndReturn(new Snippet(SnippetType.QuickText, "Thanks", "Thank you!"));
                var template = new Template { Name = "Weekly", Subject = "Report", To = "boss@example.com", Body = "<p>Done</p>" };
                Program.Templates.Add(template);
                var stored = new List<string>();
                // The handler is added before the change, so it records which settings keys get
                // stored.
                Program.Settings.ValueStored += (s, e) => stored.Add(e.Key);
                Program.Settings.MarkInterval = 5;

                Start(data);
                Assert.Equal("Weekly", Program.Templates.GetByUniqueId(template.UniqueId).Name);
                // ToHtml(true) renders header rows such as Subject in a table, and ToHtml(false)
                // leaves them out.
                Assert.Contains("<th align=\"left\">Subject:</th><td>Report</td>", Program.Templates.GetByUniqueId(template.UniqueId).ToHtml(true));
                Assert.DoesNotContain("Subject:", Program.Templates.GetByUniqueId(template.UniqueId).ToHtml(false));
                Assert.Equal("Thanks", Program.Snippets.GetByUniqueId(quick.UniqueId).Name);
                // A null id gives null rather than throwing.
                Assert.Null(Program.Snippets.GetByUniqueId(null));
                // SortedSignatures lists only signatures, and QuickTextMenuItems only quick texts.
                Assert.Equal(new[] { "Work" }, Program.Snippets.SortedSignatures.Select(s => s.Name));
                Assert.Equal(new[] { "Thanks" }, Program.Snippets.QuickTextMenuItems(s => { }).Select(i => i.Text));
                Assert.Equal(5, Program.Settings.MarkInterval);
                // Exactly one stored-value event, for MarkInterval, must have been seen.
                Assert.Equal(new[] { nameof(Program.Settings.MarkInterval) }, stored);
            });
        }
    }
}
