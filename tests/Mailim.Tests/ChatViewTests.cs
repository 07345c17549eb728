/*
 * xUnit tests that drive the chat view (ControlChat) inside real main windows, reaching its
 * private controls, fields and handlers by name through Reflect and its page callbacks through
 * PageCall. InChats opens one formMain per (account, contact) pair on the UI thread, starts each
 * chat through IMManager.StartChat, hands the views to the test in the same order, and closes
 * every window afterwards. Type, Press and ClickSend raise the composer's own key and click
 * handlers, and Shown reads the list of messages the view holds. PumpUntil runs the message loop
 * while polling, so work posted from connection threads and timers gets done between checks. Each
 * test calls Start and brings its accounts Online before opening any chat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using MailClient.Accounts;
using MailClient.Common.UI.Controls.CefWebBrowserEx;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Protocols.Jabber;
using MailClient.Storage.Application.IM;
using MailClient.UI.Controls.Chat;
using MailClient.UI.Controls.Emoticons;
using MailClient.UI.Controls.TextBox;
using MailClient.UI.Forms;
using Xilium.CefGlue;
using Xunit;

namespace MailClient.Tests
{
    /// <summary>The chat view (ControlChat) in the main window, as IMManager.StartChat shows it.</summary>
    public partial class ChatTests
    {
        /// <summary>
        /// Polls done every 10 ms and runs Application.DoEvents in between, so invokes, timers and
        /// page callbacks queued for the UI thread get handled. At the deadline it simply returns,
        /// leaving the failure to the caller's assertion; with done always false it becomes a fixed
        /// pump of the given length.
        /// </summary>
        private static void PumpUntil(Func<bool> done, double seconds = 10)
        {
            // done is checked before the first DoEvents, so a condition that already holds returns
            // at once. The deadline uses the local clock, DateTime.Now.
            for (var until = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
        }

        /// <summary>On the UI thread: a main window for each account showing its chat with the user (or room), for the test's act.</summary>
        private static void InChats(Action<ControlChat[]> act, params (JabberAccount Account, string With)[] chats)
        {
            // Forms must be made and used on the UI thread, so the windows, StartChat and the
            // test's act all run inside this one call.
            UiThread.Run(() =>
            {
                // Each window goes into this list before Show and StartChat, so the finally block
                // closes it even when a later step throws.
                var mains = new List<formMain>();
                try
                {
                    // Windows open in the order of the pairs, and act gets their views in that
                    // order: chats[0] belongs to the first pair, chats[1] to the second.
                    foreach (var (account, with) in chats)
                    {
                        var main = new formMain();
                        mains.Add(main);
                        main.Show();
                        // A name containing "@conference." is taken as a room and its contact
                        // comes from the account. Any other name becomes a contact whose caption
                        // is the part before '@', so "bob@localhost" gives "bob", tied to the
                        // account's configuration UID.
                        IMManager.Instance.StartChat(main, account, with.Contains("@conference.") ? account.GetRoomContact(with)
                            : JabberAccount.MakeContact(with, with.Split('@')[0], accountId: account.Configuration.ConfigurationUID));
                    }
                    // The views are read only after every chat has started, so all windows are
                    // open while act runs.
                    act(mains.Select(m => m.ChatView).ToArray());
                }
                finally
                {
                    // Closes every window that was opened, whether act passed, failed or threw.
                    mains.ForEach(m => m.Close());
                }
            });
        }

        /// <summary>
        /// Opens a single chat; act receives its only view.
        /// </summary>
        private static void InChat(JabberAccount account, string with, Action<ControlChat> act) => InChats(c => act(c[0]), (account, with));

        /// <summary>Types the text in the chat's composer, key by key.</summary>
        private static void Type(ControlChat chat, string text)
        {
            // Raises one OnKeyPress per character, so "hel" is three presses handled as real
            // typing, which also drives typing notifications and the emoji and mention popups.
            foreach (char c in text)
                Reflect.Call(chat.TextBox.WebBrowser, "OnKeyPress", new KeyPressEventArgs(c));
        }

        /// <summary>Presses the key (with its modifiers) in the chat's composer.</summary>
        private static void Press(ControlChat chat, Keys keys) => Reflect.Call(chat.TextBox.WebBrowser, "OnKeyDown", new KeyEventArgs(keys));

        /// <summary>Clicks the composer's send button.</summary>
        private static void ClickSend(ControlChat chat) => Reflect.Call(Reflect.Field<object>(chat, "stripButton_Send"), "OnClick", EventArgs.Empty);

        /// <summary>
        /// Returns the view's own list, not a copy, so every call inside a PumpUntil sees what has
        /// arrived by then.
        /// </summary>
        private static List<IIMMessage> Shown(ControlChat chat) => Reflect.Field<List<IIMMessage>>(chat, "messages");

        /// <summary>45 messages of Ann's (m0..m44, ids id0..id44, an hour apart) in the account's history.</summary>
        private static void AddHistoryFromAnn(JabberAccount account)
        {
            // A history for the account. The loop below writes messages as received from ann, so
            // they show in a chat with her.
            var history = new IMHistory(account);
            var start = new DateTime(2026, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            // Message i is dated i hours after start, so m44 is the newest and m0 the oldest; each
            // gets the id "id" + i.
            for (int i = 0; i < 45; i++)
                history.AddIMMessage(new IMMessageComposer(0, JabberAccount.MakeContact("ann@localhost", "ann"), null, IMType.Jabber, "ann@localhost",
                    IMFlags.Receive, start.AddHours(i), null, string.Empty, "m" + i, MessageType.UserMessage, "id" + i) { ChannelIM = new ContactIM("ann@localhost") });
        }

        /// <summary>
        /// The view shows the newest 30 at first; loading older adds the other 15. After Reset, a
        /// second load reads the same newest messages again, and the count must stay 45: messages
        /// already shown are not added a second time.
        /// </summary>
        [Fact]
        public void OlderMessagesLoadInTheViewOnLoadOlder()
        {
            Start();
            var bob = Online("bob");
            AddHistoryFromAnn(bob);

            InChat(bob, "ann@localhost", chat =>
            {
                // Range(15, 30) is m15 to m44, the newest 30 of the 45.
                PumpUntil(() => Shown(chat).Count == 30);
                Assert.Equal(Enumerable.Range(15, 30).Select(i => "m" + i), Shown(chat).Select(m => m.Message));
                // Navigating to a loadolder: address is how the page asks for older messages; the
                // view acts on it instead of loading it.
                Reflect.Field<CefWebBrowserEx>(chat, "webBrowser").Load("loadolder://showoldermessages");
                PumpUntil(() => Shown(chat).Count == 45);
                // Ordered by time because older messages join the list after the newer ones
                // already shown.
                Assert.Equal(Enumerable.Range(0, 45).Select(i => "m" + i), Shown(chat).OrderBy(m => m.Time).Select(m => m.Message));
                // Read again from the newest, the messages shown are not shown twice.
                chat.HistoryProvider.Reset();
                Reflect.Field<CefWebBrowserEx>(chat, "webBrowser").Load("loadolder://showoldermessages");
                // Nothing is expected to change, so this pumps a full second to give a wrong extra
                // load the time to show up.
                PumpUntil(() => false, 1);
                Assert.Equal(45, Shown(chat).Count);
            });
        }
    

        /// <summary>
        /// Plays the page's callbacks as the page itself would call them: selecting a message,
        /// reaching the top of the scroll, and the composer's editor reporting a selected picture.
        /// </summary>
        [Fact]
        public void TheChatPageSelectsAMessageAndLoadsOlderOnesAtItsTopAndTheComposersPageReachesItsEditor()
        {
            Start();
            var bob = Online("bob");
            AddHistoryFromAnn(bob);

            InChat(bob, "ann@localhost", chat =>
            {
                PumpUntil(() => Shown(chat).Count == 30);
                var page = Reflect.Field<CefWebBrowserEx>(chat, "webBrowser").Browser.GetMainFrame();
                // messageSelected.call(its element): innerHTML, id, innerText, href, className.
                PageCall.Send(page, "messageSelected", "m40", "msg_id40", "m40", null, "message");
                Assert.Equal("m40", chat.SelectedMessage.Message);
                // Scrolled to the top: scrollCallback(atEnd, reachedTop).
                PageCall.Send(page, "scrollCallback", false, true);
                PumpUntil(() => Shown(chat).Count == 45);
                Assert.Equal(45, Shown(chat).Count);
                // The composer's page tells its HTML editor of a picture selected.
                PageCall.Send(chat.TextBox.WebBrowser.Browser.GetMainFrame(), "imageSelected");
                // The composer's image options button turns on only once its page reports a
                // selected picture.
                Assert.True(Reflect.Field<MailClient.Common.UI.Controls.ControlToolStrip.ControlToolStripButton>(chat.TextBox, "buttonImageOptions").Enabled);
            });
        }

        /// <summary>
        /// A new chat must put the keyboard into its composer and leave nothing focused in the
        /// folder tree.
        /// </summary>
        [Fact]
        public void AChatOpenedTakesTheKeyboardInItsComposer()
        {
            Start();
            var bob = Online("bob");
            InChat(bob, "ann@localhost", chat =>
            {
                Assert.True(chat.TextBox.WebBrowser.Focused);
                Assert.False(Reflect.Field<Control>(chat.FindForm(), "folders").ContainsFocus);
            });
        }

        /// <summary>
        /// A subscription request that carol sends while her chat with ann is closed must wait in
        /// ann's chat, and the Accept link there must answer it.
        /// </summary>
        [Fact]
        public void CarolsRequestWaitsInAnnsChatWhoseAcceptAnswersIt()
        {
            Start();
            var ann = Online("ann");
            var carol = Online("carol");
            // Carol (in Ann's roster on the server) stops following Ann's presence and asks for it again: a real request.
            foreach (var type in new[] { "unsubscribe", "subscribe" })
                Reflect.Field<XmppClient>(carol, "client").Send(new XElement(XName.Get("presence", "jabber:client"), new XAttribute("to", "ann@localhost"), new XAttribute("type", type)));
            // Waits until ann holds carol's pending approval and carol sees ann offline, the sign
            // that the unsubscribe took effect.
            Assert.True(SpinWait.SpinUntil(() => ann.ContactsFolder.ContactItems.FindItemByUniqueId("carol@localhost")?.Card.GetValue(ContactIMExtensions.ApprovalProperty) != null
                && carol.ContactsFolder.ContactItems.FindItemByUniqueId("ann@localhost").OnlineStatus == OnlineStatus.Offline, Wait));
            InChat(ann, "carol@localhost", chat =>
            {
                var page = Reflect.Field<CefWebBrowserEx>(chat, "webBrowser");
                Assert.Equal("carol@localhost", chat.ContactApproval.InviterUin);
                // The request shows in the chat page's HTML with an action: link; loading that
                // link is what a click on Accept does.
                Assert.Contains("carol@localhost asks to add you as a contact. <a href=\"action:acceptapprove\">Accept</a>", page.WebView.MainFrame.Html);
                page.Load("action:acceptapprove");
                // The view clears ContactApproval once it has answered.
                PumpUntil(() => chat.ContactApproval == null);
                Assert.Null(chat.ContactApproval);
            });
            // Ann's account answered: Carol follows her presence again.
            Assert.True(SpinWait.SpinUntil(() => carol.ContactsFolder.ContactItems.FindItemByUniqueId("ann@localhost").OnlineStatus == OnlineStatus.Online, Wait));
        }

        /// <summary>
        /// chats[0] is ann's window on bob, chats[1] is bob's window on ann; the typing label in
        /// bob's view follows ann's chat state.
        /// </summary>
        [Fact]
        public void BobsViewShowsAnnTypingUntilSheStops()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            InChats(chats =>
            {
                var label = Reflect.Field<Control>(chats[1], "labelTyping");
                var offUiThread = false;
                // Records whether any text change of the label happened off the UI thread;
                // InvokeRequired is true there.
                label.TextChanged += (s, e) => offUiThread |= label.InvokeRequired;
                Type(chats[0], "hel");
                PumpUntil(() => label.Text.Length > 0);
                Assert.Equal("ann is typing", label.Text);
                // Her pause (the composer's activity timer, 8 s) ends it.
                PumpUntil(() => label.Text.Length == 0, 15);
                Assert.Equal(string.Empty, label.Text);
                // The chat state comes on the connection's thread; the label changes on the UI thread.
                Assert.False(offUiThread);
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));
        }

        /// <summary>
        /// Counts IMMessageSent while the view tries to send blank text, and again after the
        /// account goes offline; neither try may send anything.
        /// </summary>
        [Fact]
        public void AnnsViewSendsNoEmptyMessageAndTellsWhenHerAccountIsOffline()
        {
            Start();
            var ann = Online("ann");
            InChat(ann, "bob@localhost", chat =>
            {
                int sent = 0;
                EventHandler<IMMessageEventArgs> count = (s, e) => sent++;
                // IMManager.Instance is shared by every test, so the handler is removed in the
                // finally block.
                IMManager.Instance.IMMessageSent += count;
                try
                {
                    // Spaces alone are no message.
                    Type(chat, "   ");
                    ClickSend(chat);
                    // One second is the time allowed for a wrong send to show up; sent must still
                    // be 0 after it.
                    PumpUntil(() => sent > 0, 1);
                    Assert.Equal(0, sent);

                    ((Account)ann).Online = false;
                    PumpUntil(() => !ann.IsConnected());
                    Type(chat, "hello");
                    // Clicking Send now brings up a message box; its returned text must hold the
                    // resource message about a message that can't be sent.
                    Assert.Contains(MailClient.Resources.UI.Controls_base.MessageCannotBeSend, UiThread.AnswerMessageBox(() => ClickSend(chat)));
                    Assert.Equal(0, sent);
                }
                finally
                {
                    IMManager.Instance.IMMessageSent -= count;
                }
            });
        }

        /// <summary>
        /// The composer grows by one line of its editing area for each line typed, and after a send
        /// it returns to its first height.
        /// </summary>
        [Fact]
        public void AnnsComposerGrowsWithItsLinesAndComesBackAfterASend()
        {
            Start();
            var ann = Online("ann");
            InChat(ann, "bob@localhost", chat =>
            {
                var composer = chat.TextBox;
                int start = composer.Height;
                Type(chat, "one");
                PumpUntil(() => composer.Height != start, 1);
                // The browser height after the first line is the height of one line.
                int oneLine = composer.WebBrowser.Height;
                Press(chat, Keys.Shift | Keys.Enter);
                Type(chat, "two");
                PumpUntil(() => composer.WebBrowser.Height != oneLine, 1);
                // Under both toolbar rows, the editing area holds the first line and grows by one for the second.
                Assert.True(oneLine > 0);
                // Two lines give exactly twice the one-line height; for example, a 20 pixel line
                // makes 40.
                Assert.Equal(2 * oneLine, composer.WebBrowser.Height);
                ClickSend(chat);
                // A send empties the composer, which shrinks it back to start.
                PumpUntil(() => composer.Height == start, 1);
                Assert.Equal(start, composer.Height);
            });
        }

        /// <summary>
        /// A Guid slice makes the text unique, since the server's archive keeps messages from
        /// earlier runs.
        /// </summary>
        [Fact]
        public void EnterInAnEmptyComposerDoesNothingShiftEnterStartsALineAndEnterSends()
        {
            Start();
            var ann = Online("ann");
            InChat(ann, "bob@localhost", chat =>
            {
                string text = "line" + Guid.NewGuid().ToString("N").Substring(0, 6);
                // Enter in an empty composer must neither send nor add a line; the HTML check
                // below shows nothing was added before the text.
                Press(chat, Keys.Enter);
                Type(chat, text);
                Press(chat, Keys.Shift | Keys.Enter);
                Type(chat, "two");
                // Shift+Enter puts a <br> between the two lines in the composer.
                Assert.Equal(text + "<br>two", chat.TextBox.WebBrowser.Document.Html);
                Press(chat, Keys.Enter);
                // The message is matched by its start only, because its second line follows the
                // text.
                PumpUntil(() => Shown(chat).Any(m => m.Message.StartsWith(text)));
                Assert.Contains(Shown(chat), m => m.Message.StartsWith(text));
            });
        }

        /// <summary>
        /// The composer's &lt;br&gt; is sent as a newline, and both views render the newline back
        /// as &lt;br&gt;.
        /// </summary>
        [Fact]
        public void AnnsMessageOfTwoLinesGoesAsTheirTextAndBothViewsShowTheLines()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            InChats(chats =>
            {
                string text = "first" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Type(chats[0], text);
                Press(chats[0], Keys.Shift | Keys.Enter);
                Type(chats[0], "second");
                ClickSend(chats[0]);
                foreach (var chat in chats)
                {
                    PumpUntil(() => Shown(chat).Any(m => m.Message == text + "\nsecond"));
                    // Assert.Single fails on a duplicate, so each view must hold the message
                    // exactly once before its HTML is checked.
                    Assert.Contains(text + "<br>second", (string)Reflect.Call(chat, "getMessageHtml", Assert.Single(Shown(chat), m => m.Message == text + "\nsecond"), true));
                }
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));
        }

        /// <summary>
        /// In the sender's own view the message header is the account's name followed by "(You)".
        /// </summary>
        [Fact]
        public void AnnsOwnMessageIsHeadedWithHerName()
        {
            Start();
            var ann = Online("ann");
            InChat(ann, "bob@localhost", chat =>
            {
                string text = "mine" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Type(chat, text);
                ClickSend(chat);
                PumpUntil(() => Shown(chat).Any(m => m.Message == text));
                Assert.Contains("<h1>ann (You)</h1>", (string)Reflect.Call(chat, "getMessageHtml", Assert.Single(Shown(chat), m => m.Message == text), true));
            });
        }

        /// <summary>
        /// Bob's view must follow the same message, found by its UniqueId, through an edit, a
        /// reaction and its removal, and a delete.
        /// </summary>
        [Fact]
        public void BobsViewSeesAnnsMessageEditedReactedToAndDeleted()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            InChats(chats =>
            {
                var (annChat, bobChat) = (chats[0], chats[1]);
                // Waits for a matching message and returns it; Single throws if two messages
                // match.
                IIMMessage Seen(ControlChat chat, Func<IIMMessage, bool> match)
                {
                    PumpUntil(() => Shown(chat).Any(match));
                    return Shown(chat).Single(match);
                }

                // Unique: the server's archive has the messages of earlier runs.
                string text = "helo" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Type(annChat, text);
                ClickSend(annChat);
                var sent = Seen(bobChat, m => m.Message == text);
                Assert.Equal("ann", sent.Sender.Caption);

                // Ctrl+Up takes her last message into the composer; what she sends then replaces it.
                Seen(annChat, m => m.Message == text);
                // Ctrl+Up goes through OnPreviewKeyDown and loads her last message into the
                // composer, so the "!" typed next is appended to its text.
                Reflect.Call(annChat.TextBox.WebBrowser, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Control | Keys.Up));
                Type(annChat, "!");
                ClickSend(annChat);
                // The edit keeps the message's UniqueId and carries the Edited flag.
                Assert.True(Seen(bobChat, m => m.UniqueId == sent.UniqueId && m.Message == text + "!").Flags.HasFlag(IMFlags.Edited));

                // Bob's reaction (Add reaction in the message's menu, 👍 picked in its balloon), then taken back, as Ann's view shows them.
                PageCall.Send(Reflect.Field<CefWebBrowserEx>(bobChat, "webBrowser").Browser.GetMainFrame(), "messageContextMenu", text, "msg_" + sent.UniqueId, text, null, "message");
                Reflect.Field<ToolStripMenuItem>(bobChat, "menuItem_WebBrowser_AddReaction").PerformClick();
                var picker = Assert.IsType<BalloonEmoji>(Reflect.Field<MailClient.UI.BalloonDetail.BalloonManager>(bobChat, "balloonManager").CurrentBalloon);
                // The emoji buttons sit one level down, inside the picker's child controls.
                var thumbsUp = picker.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).First(b => b.Text == "👍");
                // Where the user sees it: in the balloon, on the screen.
                var place = thumbsUp.RectangleToScreen(thumbsUp.ClientRectangle);
                // The button must lie inside the balloon's form and inside the working area of the
                // screen showing bob's view; the rectangle is the failure text.
                Assert.True(picker.FindForm().Bounds.Contains(place) && Screen.FromControl(bobChat).WorkingArea.Contains(place), place.ToString());
                thumbsUp.PerformClick();
                Assert.Equal("bob@localhost", Seen(annChat, m => m.UniqueId == sent.UniqueId && m.Reactions.Any()).Reactions.Single().UserUin);
                // Adding the same reaction a second time takes it back, as the wait that follows
                // shows in ann's view.
                bobChat.AddMessageReaction(Seen(bobChat, m => m.UniqueId == sent.UniqueId && m.Reactions.Any()), "👍").Wait();
                Seen(annChat, m => m.UniqueId == sent.UniqueId && !m.Reactions.Any());

                annChat.SelectMessage(Seen(annChat, m => m.UniqueId == sent.UniqueId));
                annChat.DeleteSelectedMessageAsync().Wait();
                // Bob's view may either drop the deleted message or keep it flagged Deleted; only
                // an unflagged copy fails.
                PumpUntil(() => Shown(bobChat).All(m => m.UniqueId != sent.UniqueId || m.Flags.HasFlag(IMFlags.Deleted)));
                Assert.DoesNotContain(Shown(bobChat), m => m.UniqueId == sent.UniqueId && !m.Flags.HasFlag(IMFlags.Deleted));
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));
        }
    

        /// <summary>
        /// chats[0] is bob's window on carol, chats[1] is carol's on bob; the reply goes from bob's
        /// page and is looked up in carol's account.
        /// </summary>
        [Fact]
        public void BobsReplyFromTheReplyBoxUnderCarolsMessageGoesIntoItsThread()
        {
            Start();
            var bob = Online("bob");
            var carol = Online("carol");
            InChats(chats =>
            {
                var (bobChat, carolChat) = (chats[0], chats[1]);
                string text = "topic" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Type(carolChat, text);
                ClickSend(carolChat);
                PumpUntil(() => Shown(bobChat).Any(m => m.Message == text));
                var root = Shown(bobChat).Single(m => m.Message == text);

                string reply = "re" + text;
                // sendThreadReply(root's UniqueId, text) is the call the page's reply box makes.
                PageCall.Send(Reflect.Field<CefWebBrowserEx>(bobChat, "webBrowser").Browser.GetMainFrame(), "sendThreadReply", root.UniqueId, reply);
                // The replies are read through carol's account, so the reply must have crossed the
                // server.
                PumpUntil(() => IMManager.Instance.GetThreadReplies(carol, new ContactIM("bob@localhost"), root.UniqueId, true).Any(m => m.Message == reply));
                Assert.Contains(IMManager.Instance.GetThreadReplies(carol, new ContactIM("bob@localhost"), root.UniqueId, true), m => m.Message == reply);
            }, (bob, "carol@localhost"), (carol, "bob@localhost"));
        }

        [Fact]
        public void AFileAttachedAndSentReachesBobsViewAndOpensThere()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            // A uniquely named file under the tests' root folder, so runs never share an
            // attachment name.
            string file = Path.Combine(TestFolders.Root, "report-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt");
            File.WriteAllText(file, "the report");
            InChats(chats =>
            {
                var (annChat, bobChat) = (chats[0], chats[1]);
                // What the attachment button's file dialog ends with: the file chosen attached.
                Reflect.Field<MailClient.UI.Controls.ControlAttachmentsNonMail>(annChat, "controlAttachments").AddAttachments(file);
                ClickSend(annChat);
                PumpUntil(() => Shown(bobChat).Any(m => m.HasAttachments && m.Attachments.Single().Filename == Path.GetFileName(file)));
                // Single on both the message list and its attachments fails if the file arrived
                // twice or together with another file.
                var attachment = Shown(bobChat).Single(m => m.HasAttachments && m.Attachments.Single().Filename == Path.GetFileName(file)).Attachments.Single();

                // The link of the file in Bob's view: it is fetched into his data folder and handed to the system's opener
                // (whose error box, without one here, is closed).
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                // Every 200 ms this closes every open form except the main windows, such as an
                // error box shown when no opener is available.
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => !(f is formMain)).ToList().ForEach(f => f.Close());
                timer.Start();
                // An openfile: address with the attachment's Oid is the link the view shows for
                // the file.
                Reflect.Field<CefWebBrowserEx>(bobChat, "webBrowser").Load("openfile://" + attachment.Oid);
                // The file counts as fetched once the history records a path for the attachment;
                // this waits up to 5 s.
                PumpUntil(() => new IMHistory(bob).FindAttachment(attachment.Oid).Item2?.Path != null, 5);
                // The timer is disposed before the assertion, so it stops closing forms once the
                // open has been handled.
                timer.Dispose();
                Assert.Equal("the report", File.ReadAllText(new IMHistory(bob).FindAttachment(attachment.Oid).Item2.Path));
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));
        }

        [Fact]
        public void AnnsChatOffersTheEmoticonsAndAnEmojiPickedReachesBobsView()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            InChats(chats =>
            {
                var (annChat, bobChat) = (chats[0], chats[1]);
                var emoticons = annChat.TextBox.stripButton_Emoticons;
                Assert.True(emoticons.Visible);
                // Its menu shows the GIF and sticker picker whole.
                emoticons.PerformAction();
                // Opening the menu lays out the GIF and sticker tabs; 360 by 300 is the full size
                // they must keep.
                Assert.Equal(new System.Drawing.Size(360, 300), Reflect.Field<ControlEmoticonTabs>(emoticons, "emoticonTabs").Size);

                string text = "smile" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Type(annChat, text);
                // The emoji item is found by its text's start and is appended after the typed
                // text.
                emoticons.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.StartsWith("😀", StringComparison.Ordinal)).PerformClick();
                ClickSend(annChat);
                PumpUntil(() => Shown(bobChat).Any(m => m.Message == text + "😀"));
                Assert.Contains(Shown(bobChat), m => m.Message == text + "😀");
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));

            // With the emoji suggestions switched off, a chat opened after offers none for ":smi".
            Program.Settings.UseChatEmojiSuggestions = false;
            try
            {
                InChat(ann, "dan@localhost", chat =>
                {
                    // ":smi" would open the colon emoji popup when suggestions are on; one
                    // DoEvents lets the popup's handling run.
                    Type(chat, ":smi");
                    Application.DoEvents();
                    Assert.Empty(Reflect.Field<ChatColonEmojiPopupWindowHelper>(chat, "emojiPopupHelper").Suggestions);
                });
            }
            finally
            {
                Program.Settings.UseChatEmojiSuggestions = true;
            }
        }

        [Fact]
        public void AGifAndAStickerPickedInAnnsChatReachBobsView()
        {
            Start();
            // The GIF server's base address comes from the environment; the GIF urls below are
            // built from it.
            string gifs = Environment.GetEnvironmentVariable("MAILIM_GIF_SERVER");
            Program.Settings.GifSearchServer = gifs;
            var ann = Online("ann");
            var bob = Online("bob");
            // Messages from bob's view are matched only from this moment on, so ones from earlier
            // runs are left out.
            var start = DateTime.UtcNow;
            InChats(chats =>
            {
                var (annChat, bobChat) = (chats[0], chats[1]);
                var emoticons = annChat.TextBox.stripButton_Emoticons;
                emoticons.PerformAction();
                var picker = Reflect.Field<ControlEmoticonTabs>(emoticons, "emoticonTabs");
                // As the picker's page sends a click on an item (once it shows it), then Send.
                void Pick(string function, string url)
                {
                    // Waits until the picker's page shows the item, then sends the same
                    // FunctionCallback process message the page sends on a click: the function
                    // name, then the url.
                    PumpUntil(() => picker.Browser.Browser.GetMainFrame().Html.Contains(url));
                    var message = CefProcessMessage.Create("FunctionCallback");
                    message.Arguments.SetString(0, function);
                    message.Arguments.SetString(1, url);
                    picker.Browser.Browser.GetMainFrame().SendProcessMessage(CefProcessId.Browser, message);
                    ClickSend(annChat);
                }
                IIMMessage Seen(Func<IIMMessage, bool> match)
                {
                    PumpUntil(() => Shown(bobChat).Any(m => m.Time >= start && match(m)));
                    return Shown(bobChat).Single(m => m.Time >= start && match(m));
                }

                // A GIF goes as its address, the text of the composer's <img>: Bob's view links the address and shows it.
                Pick("gifSelected", gifs + "media/2.gif");
                // The message text is the GIF's address, and bob's view renders it as a link
                // around an image.
                string html = (string)Reflect.Call(bobChat, "getMessageHtml", Seen(m => m.Message == gifs + "media/2.gif"), true);
                Assert.Contains($"<a href=\"{gifs}media/2.gif\">", html);
                Assert.Contains($"<img class=\"att_image\" src=\"{gifs}media/2.gif\"", html);

                // A sticker goes as a PNG file named after it.
                emoticons.PerformAction();
                // Opening the menu again and picking the sticker tab loads the sticker page the
                // next Pick waits on.
                picker.ActiveTab = picker.Tabs.OfType<TabStickers>().Single();
                Pick("stickerSelected", MailClient.Common.UI.InternetProtocol.ImageProtocol.GetImageUrl("Sticker_Hello", default));
                // A sticker arrives as an attachment named after it with the .png extension and
                // the type image/png.
                Assert.Equal("image/png", Seen(m => m.HasAttachments).Attachments.Single(a => a.Filename == "Sticker_Hello.png").ContentType);
            }, (ann, "bob@localhost"), (bob, "ann@localhost"));
        }

        /// <summary>
        /// The /newchatmessage command opens the invite form; it must list both chat accounts,
        /// suggest bob when "bob" is typed, and choosing him opens his chat in ann's account.
        /// </summary>
        [Fact]
        public void NewChatMessageListsTheChatAccountsAndChoosingBobStartsHisChat()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            // Each lets the other see their presence: Bob is among Ann's chat contacts.
            ann.ApproveContact("bob@localhost", null, false, ApprovalAction.Accept);
            bob.ApproveContact("ann@localhost", null, false, ApprovalAction.Accept);
            Assert.True(SpinWait.SpinUntil(() => ann.ContactsFolder.ContactItems.Any(c => c.PrimaryIM?.Uin == "bob@localhost"), Wait));
            UiThread.Run(() =>
            {
                var accounts = new List<object>();
                var rows = new List<object>();
                // The handler given to WhenOpen fills the form in once it opens, while the command
                // below is running.
                Reflect.WhenOpen<FormChatInviteMember>(form =>
                {
                    accounts.AddRange(Reflect.Field<ComboBox>(form, "comboBoxWithDataGrid1").Items.Cast<object>());
                    var contacts = Reflect.Field<ControlContactTextBox>(form, "controlContactTextBox1");
                    // Typed in the To box, "bob" shows the suggestion list, in sight under the box; a click on his row chooses him.
                    contacts.Text = "bob";
                    var list = Reflect.Field<DataGridView>(contacts, "dataGrid");
                    // Rows are collected only when the suggestion list is visible and lies wholly
                    // inside its parent; otherwise rows stays empty and Assert.Single below fails.
                    if (list.Visible && list.Parent.ClientRectangle.Contains(list.Bounds))
                        rows.AddRange(list.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                    Reflect.Call(list, "OnCellClick", new DataGridViewCellEventArgs(0, 0));
                    Reflect.Call(form, "controlButtonOk_Click", null, EventArgs.Empty);
                });
                // The command is handled the way the program handles its command line, with the
                // application object it needs.
                CmdArgsParser.ProcessCmdArgs(new List<string> { "/newchatmessage" }, new DesktopMailClientApplication(), a => { }, false);
                var main = Application.OpenForms.OfType<formMain>().Single();
                PumpUntil(() => main.ChatView.Visible);
                // The account list must hold ann and bob in that order.
                Assert.Equal(new object[] { ann, bob }, accounts);
                Assert.StartsWith("bob", Assert.Single(rows) as string);
                Assert.Equal("bob@localhost", main.ChatView.Properties.ContactIM.Uin);
                Assert.Same(ann, main.ChatView.Properties.IMAccount);
                main.Close();
            });
        }

        [Fact]
        public void AnnsRoomViewShowsThreeUsersAndMentionsItsMembers()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            var carol = Online("carol");
            // Opens a room with bob and carol and keeps its contact's Uin, which InChat then
            // treats as a room because it holds "@conference.".
            string uin = JabberAccount.GetContactIM(ann.OpenMultichat(new[] { new ContactIM("bob@localhost"), new ContactIM("carol@localhost") }).Result).Uin;
            // Waits until both have joined and the room lists three members; the half second after
            // gives the room time to settle before the chat opens.
            Assert.True(SpinWait.SpinUntil(() => bob.JoinedRooms.Contains(uin) && carol.JoinedRooms.Contains(uin) && ann.GetRoomContact(uin).URIs.Count() == 3, Wait));
            Thread.Sleep(500);
            InChat(ann, uin, chat =>
            {
                foreach (var (from, text) in new[] { (bob, "from bob"), (carol, "from carol") })
                    Send(from, Text(from, uin, text));
                Type(chat, "from ann");
                ClickSend(chat);
                PumpUntil(() => Shown(chat).Count == 3);
                // The messages must show in the order they were sent: bob's, carol's, then ann's
                // own.
                Assert.Equal(new[] { "from bob", "from carol", "from ann" }, Shown(chat).Select(m => m.Message));

                // The leading space puts "@" at the start of a word, where the mention popup
                // opens.
                Type(chat, " @");
                var mentions = Reflect.Field<ChatAtMentionPopupWindowHelper>(chat, "atMentionPopupHelper");
                PumpUntil(() => mentions.Suggestions.Count > 0);
                // The room's members (at most ten).
                Assert.Subset(new HashSet<string>(mentions.Suggestions.Select(c => c.Contact.Caption)), new HashSet<string> { "bob", "carol" });
                // Between 2 and 10 suggestions: bob and carol at least, at most ten.
                Assert.InRange(mentions.Suggestions.Count, 2, 10);
            });
        }
    

        /// <summary>
        /// A chat stored in bob's history shows in the reading pane as a mail when his chat
        /// contacts folder is selected, and its chat link opens the chat.
        /// </summary>
        [Fact]
        public void AChatTranscriptShowsInTheReadingPaneAsAMailWhoseChatLinkOpensTheChat()
        {
            Start();
            var ann = Online("ann");
            var bob = Online("bob");
            string text = "transcript " + Guid.NewGuid();
            Send(ann, Text(ann, "bob@localhost", text));
            // Waits until ann is among bob's contacts and the message is in his history with her.
            Assert.True(SpinWait.SpinUntil(() => bob.ContactsFolder.ContactItems.Any(c => c.PrimaryIM?.Uin == "ann@localhost")
                && new IMHistory(bob).GetMessages("ann@localhost").Any(m => m.Message == text), Wait));
            UiThread.Run(() =>
            {
                var main = new formMain();
                try
                {
                    main.Show();
                    // Bob's chat contacts, under his account in the tree, show his chat with Ann as a mail.
                    main.Folders.SelectedFolder = bob.ContactsFolder;
                    Assert.Same(bob.ContactsFolder, main.Folders.SelectedFolder);
                    string page = main.MessageDetail.DocumentHtml;
                    // The page's title uses the date of the first message with ann, in local time
                    // and short date format.
                    Assert.Contains("Chat conversation " + new IMHistory(bob).GetMessages("ann@localhost")[0].Date.ToLocalTime().ToString("d"), page);
                    Assert.Contains(text, PaneTests.Body(main.MessageDetail));
                    // The chat's id is taken from the first action:chat/ link in the page's HTML.
                    string id = System.Text.RegularExpressions.Regex.Match(page, "href='action:chat/([^']+)'").Groups[1].Value;

                    // Opening that link must show the chat view with ann, in bob's account.
                    main.MessageDetail.OpenLink("action:chat/" + id, id);
                    Assert.True(main.ChatView.Visible);
                    Assert.Equal("ann@localhost", main.ChatView.Properties.ContactIM.Uin);
                    Assert.Same(bob, main.ChatView.Properties.IMAccount);
                }
                finally
                {
                    main.Close();
                }
            });
        }
    }
}
