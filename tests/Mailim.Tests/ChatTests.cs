/*
 * Runs the chat accounts end to end over a real XMPP server. Each test starts the program, brings
 * Jabber accounts online, sends through IMManager, then checks the events raised and the local
 * history kept on each side. The server is started at most once per run and shared by every test
 * through the static Lazy port. Each test's accounts go offline in Dispose. Next is the central
 * helper, on which Received and State are built: it subscribes to an event, runs an action and
 * waits for the first matching event args.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Protocols.Jabber;
using MailClient.Storage.Application.IM;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>
    /// The chat accounts of the program over the test XMPP server (stubs/Prosody/prosody.sh: users ann,
    /// bob and carol of localhost; see StartServer).
    /// </summary>
    public partial class ChatTests : IDisposable
    {
        /// <summary>
        /// Every account that Online made for this test, so that Dispose can take them offline.
        /// </summary>
        private readonly List<JabberAccount> accounts = new List<JabberAccount>();

        /// <summary>
        /// Lazy starts the server on the first use of Port, and only once per run even when several
        /// threads ask for it at the same time.
        /// </summary>
        private static readonly Lazy<int> port = new Lazy<int>(StartServer);
        private static int Port => port.Value;
        /// <summary>
        /// The single limit used for every wait in these tests: connecting, events and sends.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The test server's port: MAILIM_XMPP_PORT (.ci/test starts the server), else a server this
        /// run starts (stubs/Prosody/prosody.sh, stopped when the run ends).
        /// </summary>
        private static int StartServer()
        {
            string given = Environment.GetEnvironmentVariable("MAILIM_XMPP_PORT");
            // A given port means a server is already running, so nothing is started or stopped
            // here.
            if (!string.IsNullOrEmpty(given))
                return int.Parse(given);
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder to the first ancestor folder that holds the
            // script.
            while (folder != null && !File.Exists(Path.Combine(folder.FullName, "stubs", "Prosody", "prosody.sh")))
                folder = folder.Parent;
            var server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("bash", Path.Combine(folder.FullName, "stubs", "Prosody", "prosody.sh"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // TERM lets the script stop its server (a KILL would leave the server running).
            EventHandler stop = (s, e) => { if (!server.HasExited) System.Diagnostics.Process.Start("kill", "-TERM " + server.Id).WaitForExit(); };
            // Registered for both unload and exit; HasExited skips the kill once the script has
            // ended.
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // The script's first line of output is the server's port, and this call blocks until
            // the script prints it.
            return int.Parse(server.StandardOutput.ReadLine());
        }

        /// <summary>
        /// Calls TestFolders.Use, then starts the program with chat data on the UI thread. A second
        /// Start within one test gives a program with a data folder of its own, which the archive
        /// test relies on.
        /// </summary>
        private static void Start()
        {
            TestFolders.Use();
            // On the program's UI thread, as the other tests: the invoke form belongs to it.
            UiThread.Run(() =>
            {
                TestFolders.StartProgram("chat");
            });
        }

        /// <summary>A Jabber account of the program for the user, online on the test server.</summary>
        private JabberAccount Online(string user, string password = "secret")
        {
            var account = (JabberAccount)Program.AccountManager.Add(new JabberAccountConfiguration(user, new CredentialsConfiguration { Username = user, Password = password },
                true, "127.0.0.1", Port, "localhost", false, OnlineStatus.Online, CredentialsModelTypes.UsernamePassword, new NotificationSettingCollection()));
            accounts.Add(account);
            account.Online = true;
            // This only waits for the connection attempt to end. A failed login still returns the
            // account, which the wrong-password test needs.
            Assert.True(account.Connecting.Wait(Wait));
            return account;
        }

        /// <summary>The test's accounts go offline, so no later test's messages reach them.</summary>
        public void Dispose()
        {
            foreach (var account in accounts)
            {
                // The wait's result is ignored, so a slow disconnect does not fail the test.
                account.Online = false;
                account.Connecting.Wait(Wait);
            }
        }

        /// <summary>The first event args raised that match, once one is raised within the wait.</summary>
        private static T Next<T>(Action<EventHandler<T>> subscribe, Action<EventHandler<T>> unsubscribe, Func<T, bool> match, Action act)
        {
            // Events can arrive on other threads, so matches go into a thread-safe collection that
            // TryTake blocks on.
            var got = new BlockingCollection<T>();
            EventHandler<T> handler = (s, e) => { if (match(e)) got.Add(e); };
            // The handler is subscribed before act runs, so an event raised during act itself is
            // not missed.
            subscribe(handler);
            try
            {
                act();
                // Fails with "Nothing came." when no match arrives within Wait; any matches after
                // the first are ignored.
                Assert.True(got.TryTake(out var result, Wait), "Nothing came.");
                return result;
            }
            finally
            {
                // Unsubscribed even when the test fails, so the handler does not collect events
                // from later tests.
                unsubscribe(handler);
            }
        }

        /// <summary>
        /// Waits for a received batch that holds a matching message and returns the first match in
        /// that batch.
        /// </summary>
        private static IIMMessage Received(Func<IIMMessage, bool> match, Action act) =>
            Next<ItemWithAccountEventArgs<IIMMessage>>(h => IMManager.Instance.IMMessagesReceived += h, h => IMManager.Instance.IMMessagesReceived -= h,
                e => e.Items.Any(match), act).Items.First(match);

        /// <summary>
        /// Builds a plain sent message to the JID. The contact's name is the part before @, so
        /// bob@localhost gives bob. A uniqueId taken from an earlier message makes this an edit of
        /// that message.
        /// </summary>
        private static IMMessageComposer Text(JabberAccount from, string to, string text, string uniqueId = null) =>
            new IMMessageComposer(0, JabberAccount.MakeContact(to, to.Split('@')[0]), null, IMType.Jabber, from.UserUin, IMFlags.Sent,
                DateTime.UtcNow, null, string.Empty, text, MessageType.SentMessage, uniqueId);

        private static void Send(JabberAccount from, IIMMessage message)
        {
            var done = new TaskCompletionSource<CompletionStatus>();
            // SendMessage returns false when nothing was sent, in which case the callback would
            // never come.
            Assert.True(IMManager.Instance.SendMessage(from, message, e => done.TrySetResult(e.Status)));
            Assert.True(done.Task.Wait(Wait));
            // The callback must arrive within Wait, and only a Success status passes.
            Assert.Equal(CompletionStatus.Success, done.Task.Result);
        }

        [Fact]
        public void AnnsMessageReachesBobWithHerNameAndBothHistories()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            // Received subscribes before the send, so Bob's incoming copy is caught even if it
            // arrives before Send returns.
            var message = Received(m => m.Message == "hello", () => Send(ann, Text(ann, "bob@localhost", "hello")));

            Assert.Equal("ann", message.Sender.Caption);
            Assert.Equal("ann@localhost", message.ChannelIM.Uin);
            Assert.True(message.Flags.HasFlag(IMFlags.Incoming));
            Assert.Equal("hello", new IMHistory(bob).GetMessages("ann@localhost").Last().Message);
            var sent = new IMHistory(ann).GetMessages("bob@localhost").Last();
            Assert.True(sent.Flags.HasFlag(IMFlags.Outgoing));
            // Both sides keep the message under the same unique id.
            Assert.Equal(message.UniqueId, sent.UniqueId);
        }

        [Fact]
        public void AnAccountOfflineSendsNothing()
        {
            Start();
            // With a wrong password the account goes offline for Authentication instead of
            // connecting.
            var ann = Online("ann", "wrong");
            Assert.False(ann.IsConnected());
            Assert.Equal(OfflineReason.Authentication, ((Account)ann).OfflineReason);
            // The offline account refuses the send at once, so no callback is needed.
            Assert.False(IMManager.Instance.SendMessage(ann, Text(ann, "bob@localhost", "hello"), null));
        }

        [Fact]
        public void OlderPagesComeInOrderAndDuplicatesAreNotKept()
        {
            Start();
            var ann = Online("ann");
            var history = new IMHistory(ann);
            var start = new DateTime(2026, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            // Adds 45 messages from Bob, an hour apart: m0 at start up to m44 at start + 44 h,
            // with ids id0 to id44.
            for (int i = 0; i < 45; i++)
            {
                var message = new IMMessageComposer(0, JabberAccount.MakeContact("bob@localhost", "bob"), null, IMType.Jabber, "bob@localhost",
                    IMFlags.Receive, start.AddHours(i), null, string.Empty, "m" + i, MessageType.UserMessage, "id" + i) { ChannelIM = new ContactIM("bob@localhost") };
                Assert.NotNull(history.AddIMMessage(message));
                // Adding the same message again returns null and keeps no second copy.
                Assert.Null(history.AddIMMessage(message));
            }

            using var provider = new LocalHistoryProvider(ann, new ContactIM("bob@localhost"));
            Assert.True(provider.HasOlderMessages);
            var newest = provider.GetOlderMessages(CancellationToken.None).Result;
            // Pages hold 30 messages, oldest first. The first page is the newest 30 (m15 to m44),
            // and the next page is the remaining 15 (m0 to m14).
            Assert.Equal(Enumerable.Range(15, 30).Select(i => "m" + i), newest.Messages.Select(m => m.Message));
            Assert.True(provider.HasOlderMessages);
            var older = provider.GetOlderMessages(CancellationToken.None).Result;
            Assert.Equal(Enumerable.Range(0, 15).Select(i => "m" + i), older.Messages.Select(m => m.Message));
            // The server's archive has nothing older than the history kept here.
            Assert.True(provider.HasOlderMessages);
            // The third request goes to the server's archive and finds nothing; only then does
            // HasOlderMessages turn false.
            Assert.Empty(provider.GetOlderMessages(CancellationToken.None).Result.Messages);
            Assert.False(provider.HasOlderMessages);
            // OldestMessageDate is the time of m0.
            Assert.Equal(start, provider.OldestMessageDate);
            Assert.False(provider.HasLaterMessages);

            // Started at a message, the view has later pages.
            using var atMessage = new LocalHistoryProvider(ann, new ContactIM("bob@localhost"), null, "id10");
            // Opened at id10, the older page ends with m10 itself, and the later page holds the
            // next 30 messages, m11 to m40.
            Assert.Equal("m10", atMessage.GetOlderMessages(CancellationToken.None).Result.Messages.Last().Message);
            Assert.True(atMessage.HasLaterMessages);
            Assert.Equal(Enumerable.Range(11, 30).Select(i => "m" + i), atMessage.GetLaterMessages(CancellationToken.None).Result.Messages.Select(m => m.Message));
        }

        [Fact]
        public void OlderMessagesComeFromTheServersArchiveOnceTheHistoryHasNone()
        {
            Start();
            var ann = Online("ann");
            Online("bob");
            string first = "archived " + Guid.NewGuid(), second = "archived " + Guid.NewGuid();
            // Ann sends two uniquely named messages while Bob is online, so the server has them to
            // give back later.
            Received(m => m.Message == first, () => Send(ann, Text(ann, "bob@localhost", first)));
            Received(m => m.Message == second, () => Send(ann, Text(ann, "bob@localhost", second)));

            // Bob on a program with a data folder of its own: nothing kept yet.
            Start();
            // This Bob runs on the second program with an empty data folder.
            var bob = Online("bob");
            using var provider = new LocalHistoryProvider(bob, new ContactIM("ann@localhost"));
            // With nothing in Bob's history, the first older page comes from the server's archive.
            // Its last two entries are Ann's messages, in the order she sent them.
            var page = provider.GetOlderMessages(CancellationToken.None).Result.Messages;
            Assert.Equal(new[] { first, second }, page.Skip(page.Count - 2).Select(m => m.Message));
            Assert.True(page.Last().Flags.HasFlag(IMFlags.Incoming));
            // The archived page is stored in Bob's history: its last page.Count entries carry the
            // same ids, and Math.Max keeps the skip from going below zero.
            Assert.Equal(page.Select(m => m.UniqueId), new IMHistory(bob).GetMessages("ann@localhost").Skip(Math.Max(0, new IMHistory(bob).GetMessages("ann@localhost").Count - page.Count)).Select(m => m.UniqueId));

            // Read again from the start, the archive's messages are not kept twice.
            provider.Reset();
            // After Reset the same archive page is fetched again, yet the stored history must
            // still hold each unique id only once.
            provider.GetOlderMessages(CancellationToken.None).Wait();
            var kept = new IMHistory(bob).GetMessages("ann@localhost");
            Assert.Equal(kept.Count, kept.Select(m => m.UniqueId).Distinct().Count());
        }

        [Fact]
        public void BobSeesAnnTypingStoppingAndStillThereAfterASend()
        {
            Start();
            var ann = Online("ann");
            Online("bob");
            // Sends Ann's chat state to Bob and waits for an event that reports the expected state
            // for ann@localhost.
            IMChatStateChangedEventArgs State(ChatStateType state, ChatStateType seen) => Next<IMChatStateChangedEventArgs>(h => IMManager.Instance.IMChatStateChanged += h,
                h => IMManager.Instance.IMChatStateChanged -= h, e => e.NewChatState == seen && JabberAccount.GetContactIM(e.Contact).Uin == "ann@localhost",
                () => IMManager.Instance.SendChatStateChangeNotification(ann, new ContactIM("bob@localhost"), null, state));

            // Ann's composing is Bob's Typing; her pause (after her timer) ends it (None).
            Assert.Equal("ann", State(ChatStateType.Composing, ChatStateType.Typing).Contact.Caption);
            Assert.Equal("ann@localhost", State(ChatStateType.TypingStopped, ChatStateType.None).ChannelIM.Uin);
            // After her send (Gone) she is still in the conversation: Active, not Disconnected.
            State(ChatStateType.Gone, ChatStateType.Active);
        }

        [Fact]
        public void BobSeesAnnEditDeleteAndReact()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            var hello = Received(m => m.Message == "helo", () => Send(ann, Text(ann, "bob@localhost", "helo")));

            // Resending with hello's unique id replaces the typo helo. Bob's copy arrives flagged
            // Edited, and Ann's own stored copy changes too.
            var edited = Received(m => m.UniqueId == hello.UniqueId && m.Flags.HasFlag(IMFlags.Incoming), () => Send(ann, Text(ann, "bob@localhost", "hello", hello.UniqueId)));
            Assert.Equal("hello", edited.Message);
            Assert.True(edited.Flags.HasFlag(IMFlags.Edited));
            Assert.Equal("hello", new IMHistory(ann).Find("bob@localhost", hello.UniqueId).Message);

            // Bob's channel to Ann. The reaction is caught when Ann's outgoing copy of the message
            // gains it.
            var bobChannel = new ContactIM("ann@localhost");
            Received(m => m.UniqueId == hello.UniqueId && m.Reactions.Any() && m.Flags.HasFlag(IMFlags.Outgoing),
                () => bob.AddReaction(bobChannel, new MessageReaction(hello.UniqueId, "thumbsup", "👍")).Wait());
            // Ann's stored copy records the reaction's name and that Bob gave it.
            var seen = new IMHistory(ann).Find("bob@localhost", hello.UniqueId);
            Assert.Equal(("thumbsup", "bob@localhost"), (seen.Reactions.Single().Name, seen.Reactions.Single().UserUin));
            Received(m => m.UniqueId == hello.UniqueId && !m.Reactions.Any() && m.Flags.HasFlag(IMFlags.Outgoing),
                () => bob.DeleteReaction(bobChannel, new MessageReaction(hello.UniqueId, "thumbsup", "👍")).Wait());

            // Ann deletes her message. Bob's copy arrives flagged Deleted, and his history keeps
            // the message with that flag rather than dropping it.
            var deleted = Received(m => m.UniqueId == hello.UniqueId && m.Flags.HasFlag(IMFlags.Deleted) && m.Flags.HasFlag(IMFlags.Incoming),
                () => ann.DeleteMessage(new ContactIM("bob@localhost"), hello).Wait());
            Assert.True(new IMHistory(bob).Find("ann@localhost", hello.UniqueId).Flags.HasFlag(IMFlags.Deleted));
            // A deleted message offers no further actions.
            Assert.Equal(ChatMessageActionType.None, ann.GetSupportedMessageActions(deleted));
        }

        [Fact]
        public void ThreadRepliesAreTheirThreadsAndUnreadUntilRead()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            var parent = Received(m => m.Message == "question", () => Send(ann, Text(ann, "bob@localhost", "question")));
            // Bob's reply carries the parent's unique id as its thread.
            var reply = new IMMessageComposer(0, JabberAccount.MakeContact("ann@localhost", "ann"), null, IMType.Jabber, bob.UserUin, IMFlags.Sent,
                DateTime.UtcNow, parent.UniqueId, string.Empty, "answer", MessageType.SentMessage, null);
            var got = Received(m => m.Message == "answer", () => Send(bob, reply));

            Assert.Equal(parent.UniqueId, got.Thread);
            // With true, the parent comes first and then the reply.
            Assert.Equal(new[] { "question", "answer" }, IMManager.Instance.GetThreadReplies(ann, new ContactIM("bob@localhost"), parent.UniqueId, true).Select(m => m.Message));
            // The account's own GetThreadReplies returns only the replies.
            Assert.Equal(new[] { "answer" }, ann.GetThreadReplies("bob@localhost", parent.UniqueId, null, CancellationToken.None).Result.Messages.Select(m => m.Message));
            // The conversation's own pages leave the thread's replies out.
            Assert.DoesNotContain("answer", new LocalHistoryProvider(ann, new ContactIM("bob@localhost")).GetOlderMessages(CancellationToken.None).Result.Messages.Select(m => m.Message));
            // The thread stays unread until SetLastRead marks its reply, with the thread named.
            Assert.True(ann.IsThreadUnread("bob@localhost", parent.UniqueId));
            ann.SetLastRead(new ContactIM("bob@localhost"), got.UniqueId, parent.UniqueId);
            Assert.False(ann.IsThreadUnread("bob@localhost", parent.UniqueId));
        }

        [Fact]
        public void XmppLinksOpenTheirChatAndDeletedHistoryIsGone()
        {
            Start();
            var ann = Online("ann");
            // An xmpp: URI becomes the program's mentionchannel link, with the JID percent-encoded
            // (@ as %40); any other scheme gives null.
            Assert.Equal("mentionchannel://host?contactId=bob%40localhost", ann.TransformUriToLocal(new Uri("xmpp:bob@localhost?message")));
            Assert.Null(ann.TransformUriToLocal(new Uri("https://example.org/")));

            Online("bob");
            Received(m => m.Message == "to forget", () => Send(ann, Text(ann, "bob@localhost", "to forget")));
            // Deleting one contact's history raises an event for that JID with All false, and the
            // stored messages are gone.
            var deleted = Next<IMHistoryDeletedEventArgs>(h => IMManager.Instance.IMHistoryDeleted += h, h => IMManager.Instance.IMHistoryDeleted -= h,
                e => e.Uin == "bob@localhost", () => ann.DeleteHistory(IMType.Jabber, "bob@localhost"));
            Assert.False(deleted.All);
            Assert.Empty(new IMHistory(ann).GetMessages("bob@localhost"));
        }

        [Fact]
        public void AFileAnnSendsReachesBobAndIsThere()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            var content = Encoding.UTF8.GetBytes("the report");
            // Waits for Bob's incoming copy that has attachments; SendFiles takes pairs of a
            // stream and a file name.
            var message = Received(m => m.HasAttachments && m.Flags.HasFlag(IMFlags.Incoming), () => ann.SendFiles(new ContactIM("bob@localhost"), null,
                new List<(Stream, string)> { (new MemoryStream(content), "report.txt") }, null).Wait());

            var attachment = message.Attachments.Single();
            // The content type comes out as text/plain for the .txt name.
            Assert.Equal(("report.txt", "text/plain"), (attachment.Filename, attachment.ContentType));
            // Fetching writes the attachment to a local path whose bytes equal what was sent, and
            // Bob's history records that same path.
            string path = IMManager.Instance.FetchAttachment(attachment.Oid, bob).Result;
            Assert.Equal(content, File.ReadAllBytes(path));
            Assert.Equal(path, new IMHistory(bob).Find("ann@localhost", message.UniqueId).AttachmentList.Single().Path);
        }

        [Fact]
        public void ThreeUsersTalkInARoom()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            var carol = Online("carol");
            // Ann opens a room with Bob and Carol, and the room's contact is of the multi-user
            // type.
            var room = JabberAccount.GetContactIM(ann.OpenMultichat(new[] { new ContactIM("bob@localhost"), new ContactIM("carol@localhost") }).Result);
            Assert.Equal(IMContactType.MultiUserChannelType, room.ContactType);
            // Waits up to Wait for both Bob and Carol to have joined the room.
            SpinWait.SpinUntil(() => bob.JoinedRooms.Contains(room.Uin) && carol.JoinedRooms.Contains(room.Uin), Wait);
            Thread.Sleep(500);

            // Each member writes in turn. An incoming copy must show the sender's nick and the
            // room's JID.
            foreach (var (from, text) in new[] { (bob, "from bob"), (carol, "from carol"), (ann, "from ann") })
            {
                var got = Received(m => m.Message == text && m.Flags.HasFlag(IMFlags.Incoming),
                    () => Send(from, Text(from, room.Uin, text)));
                Assert.Equal(from.Nick, got.Sender.Caption);
                Assert.Equal(room.Uin, got.ChannelIM.Uin);
                // Every other member has it before the next one writes.
                Assert.True(SpinWait.SpinUntil(() => new[] { ann, bob, carol }.All(a => new IMHistory(a).GetMessages(room.Uin).Any(m => m.Message == text)), Wait));
            }
            // Ann's history holds all three messages in the order written, her own included.
            Assert.Equal(new[] { "from bob", "from carol", "from ann" }, new IMHistory(ann).GetMessages(room.Uin).Select(m => m.Message));
        }

        [Fact]
        public void StartChatShowsTheChannelInTheMainWindowsChatView()
        {
            Start();
            var bob = Online("bob");
            UiThread.Run(() =>
            {
                // The main window is built and shown on the UI thread, and it is closed in finally
                // even when an assertion fails.
                var main = new MailClient.UI.Forms.formMain();
                try
                {
                    main.Show();
                    // The contact is made for Bob's account through its configuration id.
                    // StartChat then shows it in the main window's chat view and hides the message
                    // detail.
                    IMManager.Instance.StartChat(main, bob, JabberAccount.MakeContact("ann@localhost", "ann", accountId: bob.Configuration.ConfigurationUID));

                    Assert.True(main.ChatView.Visible);
                    Assert.Equal("ann@localhost", main.ChatView.Properties.ContactIM.Uin);
                    Assert.Same(bob, main.ChatView.Properties.IMAccount);
                    Assert.False(main.MessageDetail.Visible);
                }
                finally
                {
                    main.Close();
                }
            });
        }
    }
}
