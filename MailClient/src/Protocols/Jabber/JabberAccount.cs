/*
 * Connects to an XMPP server when the account goes online and translates between the chat layer's
 * messages, contacts and events and XMPP stanzas. Outgoing actions build message stanzas through
 * NewMessage and send them on the current connection. Incoming stanzas arrive on the client's
 * event, are split into presence and message handling, and come out as MessageReceived,
 * MessageChanged and ChatStateChanged. Joined rooms, room occupants, the user's reactions, pending
 * archive queries and last-read marks live in collections, each locked on itself, because client
 * events and UI calls run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using MailClient.Accounts;
using MailClient.Accounts.IM;
using MailClient.Contact;
using MailClient.Emoji.Slack;
using MailClient.IM;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Application.IM;
using MailClient.VObject;

namespace MailClient.Protocols.Jabber
{
    /// <summary>
    /// A chat account over XMPP: it connects when it goes online (the configuration's host and port,
    /// SASL PLAIN login as the user of the server domain), sends and receives messages of
    /// conversations (type chat) and of rooms (MUC, type groupchat), typing states (XEP-0085),
    /// corrections (XEP-0308), retractions (XEP-0424), reactions (XEP-0444), threads (the message's
    /// thread element) and files through the server's HTTP upload (XEP-0363) sent as links (XEP-0066).
    /// </summary>
    public class JabberAccount : Account, IIMAccount
    {
        /// <summary>
        /// The client stanza namespace: message, presence, iq, body, thread and subject elements
        /// are all made and matched in it.
        /// </summary>
        private static readonly XNamespace Client = XmppClient.ClientNs;
        /// <summary>
        /// Namespaces of the XMPP extensions the account speaks; incoming elements are matched by
        /// these exact names, so an element in another version's namespace is not recognized.
        /// </summary>
        private static readonly XNamespace ChatStatesNs = "http://jabber.org/protocol/chatstates";
        private static readonly XNamespace CorrectNs = "urn:xmpp:message-correct:0";
        private static readonly XNamespace RetractNs = "urn:xmpp:message-retract:1";
        private static readonly XNamespace ReactionsNs = "urn:xmpp:reactions:0";
        private static readonly XNamespace DelayNs = "urn:xmpp:delay";
        private static readonly XNamespace OobNs = "jabber:x:oob";
        private static readonly XNamespace MucNs = "http://jabber.org/protocol/muc";
        private static readonly XNamespace MucUserNs = "http://jabber.org/protocol/muc#user";
        private static readonly XNamespace DiscoInfoNs = "http://jabber.org/protocol/disco#info";
        private static readonly XNamespace DiscoItemsNs = "http://jabber.org/protocol/disco#items";
        private static readonly XNamespace UploadNs = "urn:xmpp:http:upload:0";
        private static readonly XNamespace RosterNs = "jabber:iq:roster";
        private static readonly XNamespace MamNs = "urn:xmpp:mam:2";
        private static readonly XNamespace ForwardNs = "urn:xmpp:forward:0";
        private static readonly XNamespace DataNs = "jabber:x:data";
        private static readonly XNamespace RsmNs = "http://jabber.org/protocol/rsm";

        /// <summary>
        /// Bare addresses of the joined rooms, compared without case; kept across disconnects so
        /// ConnectAsync can rejoin them, and read by IsRoom to choose groupchat.
        /// </summary>
        private readonly HashSet<string> joinedRooms = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The reaction characters the user currently has on each message id; needed because a
        /// reactions stanza replaces the user's whole set rather than adding one reaction.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> ownReactions = new Dictionary<string, HashSet<string>>();
        /// <summary>
        /// The nicks present in each room, as room presence reports them; GetRoomContact lists them
        /// as the room's members.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> roomOccupants = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Pending archive queries by query id: the stanza handler collects the forwarded results
        /// here until LoadArchive's iq answer arrives.
        /// </summary>
        private readonly Dictionary<string, List<XElement>> archiveQueries = new Dictionary<string, List<XElement>>();
        /// <summary>
        /// The last read message id for each "channel/thread" key, held in memory only;
        /// IsThreadUnread compares message times against it.
        /// </summary>
        private readonly Dictionary<string, string> lastRead = new Dictionary<string, string>();
        /// <summary>
        /// The live connection, or null while offline; replaced on each successful connect and
        /// cleared on disconnect.
        /// </summary>
        private XmppClient client;

        public JabberAccount(AccountManager manager, JabberAccountConfiguration configuration)
            : base(manager, configuration)
        {
            // The folder lasts as long as the account and is not cleared on reconnect; this class
            // only adds contacts to it.
            ContactsFolder = new Folder(this, "Chat contacts", ItemType.Contact);
        }

        /// <summary>The people of the user's roster, those who have typed to the user (the same contact each time) and the occupants of the rooms the user is in.</summary>
        public Folder ContactsFolder { get; }

        /// <summary>
        /// Valid because the constructor accepts only a JabberAccountConfiguration.
        /// </summary>
        public JabberAccountConfiguration JabberConfiguration => (JabberAccountConfiguration)Configuration;

        public IIMAccountConfiguration IMConfiguration => JabberConfiguration;

        public IMAccountCapabilities Capabilities => IMAccountCapabilities.AttachmentSendingReceiving | IMAccountCapabilities.DynamicChannels
            | IMAccountCapabilities.ChannelAttribution | IMAccountCapabilities.MultichannelAndChat | IMAccountCapabilities.ChatStates
            | IMAccountCapabilities.MessageEditing | IMAccountCapabilities.MessageDeleting | IMAccountCapabilities.Reactions
            | IMAccountCapabilities.Threads;

        public ChatSpecialFolderType SupportedSpecialFolderTypes => ChatSpecialFolderType.MultiChannel;

        /// <summary>The XMPP domain: the configuration's server domain, else its host.</summary>
        public string Domain => string.IsNullOrEmpty(JabberConfiguration.ServerDomain) ? JabberConfiguration.Host : JabberConfiguration.ServerDomain;

        /// <summary>The user's bare address (user@domain); the user name is taken whole when it has a domain.</summary>
        public string UserUin => JabberConfiguration.Credentials.Username.Contains("@")
            ? JabberConfiguration.Credentials.Username
            : JabberConfiguration.Credentials.Username + "@" + Domain;

        /// <summary>The nick the user has in rooms: the local part of the address.</summary>
        public string Nick => UserUin.Split('@')[0];

        /// <summary>The account's name (as the lists of accounts show it).</summary>
        public override string ToString() => Configuration.AccountName;

        /// <summary>
        /// Raised with true once login, roster loading and room rejoins are done, and with false
        /// whenever the client reports a disconnect.
        /// </summary>
        public event EventHandler<OnlineStatusEventArgs> OnlineChanged;

        /// <summary>
        /// Raised for incoming messages and also for the user's own file and text sends, so sent
        /// items reach the UI through the same path.
        /// </summary>
        public event EventHandler<IMMessageEventArgs> MessageReceived;

        /// <summary>
        /// Raised for edits, deletions and reaction sets, both the user's own (right after sending)
        /// and other people's.
        /// </summary>
        public event EventHandler<IMMessageChangedEventArgs> MessageChanged;

        /// <summary>
        /// Raised only for chat states that FromXmppChatState recognizes.
        /// </summary>
        public event EventHandler<IMChatStateChangedEventArgs> ChatStateChanged;

        /// <summary>The rooms the user is in.</summary>
        public IReadOnlyCollection<string> JoinedRooms
        {
            // Returns a copy taken under the lock, so callers can enumerate it while rooms are
            // joined on other threads.
            get
            {
                lock (joinedRooms)
                    return joinedRooms.ToList();
            }
        }

        /// <summary>
        /// True only while a client exists and reports itself connected.
        /// </summary>
        public bool IsConnected() => client?.Connected == true;

        public bool SupportsChannels() => true;

        /// <summary>The connection (made or ended) of the last change of Online; completed while offline.</summary>
        public Task Connecting { get; private set; } = Task.CompletedTask;

        protected override void OnOnlineChanged(bool online)
        {
            // Connecting holds the task, so callers can await the connection or the disconnection;
            // Disconnect runs on the thread pool.
            Connecting = online ? ConnectAsync() : Task.Run(Disconnect);
        }

        /// <summary>
        /// Opens a new client and, once login succeeds, makes it current, loads the roster,
        /// announces presence and rejoins the rooms; a login or network failure records the reason
        /// and leaves the account without a client.
        /// </summary>
        private async Task ConnectAsync()
        {
            var config = JabberConfiguration;
            // A port of 0 means unset and becomes 5222, the standard XMPP client port; Domain is
            // the XMPP domain, which may differ from the host connected to.
            var connection = new XmppClient(config.Host, config.Port == 0 ? 5222 : config.Port, Domain);
            if (config.UseSSL)
                connection.ValidateCertificate = (certificate, chain, errors) => Program.AccountManager.InteractionController.ValidateCertificate(Domain, certificate, chain, errors, CancellationToken.None);
            // Handlers are attached before connecting, so stanzas and a disconnect during login
            // already reach this account.
            connection.StanzaReceived += Client_StanzaReceived;
            connection.Disconnected += Client_Disconnected;
            try
            {
                // Logs in with the local part of the address and a resource unique to this
                // connection ("mailim-" plus 8 hex digits of a new GUID), so two sessions of the
                // same user get different resources.
                await connection.ConnectAsync(UserUin.Split('@')[0], config.Credentials.Password, "mailim-" + Guid.NewGuid().ToString("N").Substring(0, 8)).ConfigureAwait(false);
            }
            catch (System.Security.Authentication.AuthenticationException)
            {
                // OfflineReason tells a rejected login apart from a network failure; neither is
                // rethrown, so Connecting completes normally, while any other exception type
                // faults it.
                OfflineReason = OfflineReason.Authentication;
                connection.Close();
                return;
            }
            catch (Exception ex) when (ex is IOException || ex is System.Net.Sockets.SocketException || ex is System.Xml.XmlException)
            {
                OfflineReason = OfflineReason.ConnectionFailure;
                connection.Close();
                return;
            }
            OfflineReason = OfflineReason.None;
            // Set before LoadRoster, because the roster request and SendJoin both go through
            // Connection, which reads this field.
            client = connection;
            await LoadRoster().ConfigureAwait(false);
            // Initial presence is sent after the roster has been fetched, the order RFC 6121
            // recommends.
            connection.Send(new XElement(Client + "presence"));
            List<string> rooms;
            // The set is copied under the lock and joined outside it, so the lock is not held
            // while stanzas are sent.
            lock (joinedRooms)
                rooms = joinedRooms.ToList();
            foreach (var room in rooms)
                SendJoin(room);
            // Listeners hear of the connection only after the rooms have been rejoined.
            OnlineChanged?.Invoke(this, new OnlineStatusEventArgs(true));
        }

        private void Disconnect()
        {
            // The field is cleared before closing, so the Disconnected event that follows finds
            // nothing of its own to clear and only raises OnlineChanged.
            var connection = client;
            client = null;
            connection?.Close();
        }

        private void Client_Disconnected(object sender, EventArgs e)
        {
            // Only the current client's loss clears the field, so a late event from an older
            // connection leaves a newer one in place; OnlineChanged(false) is raised in both
            // cases.
            if (sender == client)
                client = null;
            OnlineChanged?.Invoke(this, new OnlineStatusEventArgs(false));
        }

        /// <summary>
        /// Every send and iq goes through this property; while offline it throws an IOException
        /// that names the account.
        /// </summary>
        private XmppClient Connection => client ?? throw new IOException("The account " + Configuration.AccountName + " is not connected.");

        #region Sending

        /// <summary>
        /// A message that already has a UniqueId is sent as a correction of that id; every send
        /// also marks the user active. Returns the new stanza id, which becomes the message's id
        /// for later edits, deletions and reactions.
        /// </summary>
        public Task<string> SendMessage(IIMMessage message)
        {
            var channel = message.ChannelIM ?? throw new ArgumentException("The message has no conversation.");
            var stanza = NewMessage(channel, message.Thread);
            stanza.Add(new XElement(Client + "body", message.Message));
            if (!string.IsNullOrEmpty(message.UniqueId))
                stanza.Add(new XElement(CorrectNs + "replace", new XAttribute("id", message.UniqueId)));
            stanza.Add(new XElement(ChatStatesNs + "active"));
            Connection.Send(stanza);
            // The user's own edits are announced locally at once; the receive path drops a room's
            // echo of the user's nick, so they would not arrive otherwise.
            if (!string.IsNullOrEmpty(message.UniqueId))
                MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, message.UniqueId, IMMessageChange.Edited, UserUin, message.Message, null));
            return Task.FromResult((string)stanza.Attribute("id"));
        }

        /// <summary>
        /// A stanza carrying only the state element and no body, a standalone chat-state
        /// notification.
        /// </summary>
        public void SendChatState(ContactIM channel, string thread, ChatStateType state)
        {
            var stanza = NewMessage(channel, thread);
            stanza.Add(new XElement(ChatStatesNs + ToXmppChatState(state)));
            Connection.Send(stanza);
        }

        /// <summary>
        /// The retraction is sent without a thread and announced locally straight away, since a
        /// room's echo of it is dropped on receipt.
        /// </summary>
        public Task DeleteMessage(ContactIM channel, IIMMessage message)
        {
            var stanza = NewMessage(channel, null);
            stanza.Add(new XElement(RetractNs + "retract", new XAttribute("id", message.UniqueId)));
            Connection.Send(stanza);
            MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, message.UniqueId, IMMessageChange.Deleted, UserUin, null, null));
            return Task.CompletedTask;
        }

        public Task AddReaction(ContactIM channel, MessageReaction reaction) => SendReactions(channel, reaction, true);

        public Task DeleteReaction(ContactIM channel, MessageReaction reaction) => SendReactions(channel, reaction, false);

        /// <summary>Sends the whole set of the user's reactions on the message, with the one added or taken off.</summary>
        private Task SendReactions(ContactIM channel, MessageReaction reaction, bool add)
        {
            // The first use for a message seeds the set from stored history: the user's reactions,
            // with short names turned into emoji characters where the parser knows them, otherwise
            // kept as named.
            HashSet<string> mine;
            lock (ownReactions)
            {
                if (!ownReactions.TryGetValue(reaction.MessageId, out mine))
                    ownReactions[reaction.MessageId] = mine = new HashSet<string>(new MailClient.Storage.Application.IM.IMHistory(this).Find(channel.Uin, reaction.MessageId)?
                        .Reactions.Where(r => r.UserUin == UserUin).Select(r => SlackEmojiParser.Instance.GetEmojiByShortName(r.Name)?.Characters ?? r.Name) ?? Enumerable.Empty<string>());
                if (add)
                    mine.Add(reaction.Code);
                else
                    mine.Remove(reaction.Code);
                // A copy taken under the lock, so the stanza and event below use a snapshot that
                // later calls cannot change.
                mine = new HashSet<string>(mine);
            }
            var stanza = NewMessage(channel, null);
            // The stanza lists every reaction the user keeps on the message; an empty set takes
            // them all off.
            stanza.Add(new XElement(ReactionsNs + "reactions", new XAttribute("id", reaction.MessageId),
                mine.Select(r => new XElement(ReactionsNs + "reaction", r))));
            Connection.Send(stanza);
            MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, reaction.MessageId, IMMessageChange.Reactions, UserUin, null, mine.ToList()));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Uploads each file to the server's HTTP upload service and sends its link (as a message whose
        /// body is the link, with the link as out-of-band data); then the text, when there is one.
        /// </summary>
        public async Task SendFiles(ContactIM channel, string thread, List<(Stream, string)> files, string text)
        {
            // Each file is copied into memory through a transfer record first, because the slot
            // request needs the exact size. Files go one at a time, and a failure throws and
            // leaves the remaining files unsent.
            string service = await FindUploadService().ConfigureAwait(false) ?? throw new IOException("The server offers no file upload.");
            foreach (var (content, name) in files)
            {
                var data = new MemoryStream();
                // The size is known only for seekable streams (the bytes left from the current
                // position); -1 tells the transfer that the length is unknown.
                long size = content.CanSeek ? content.Length - content.Position : -1;
                var transfer = IMManager.Instance.FileTransferManager.AddTransfer(this, name, name, size, FileTransferDirection.Outgoing,
                    Connection.NewId(), null, channel.Uin, thread);
                await transfer.CopyAsync(content, data).ConfigureAwait(false);
                // Any state other than Completed means the copy did not finish.
                if (transfer.State != IMFileTransfer.FileTransferState.Completed)
                    throw new IOException("The file " + name + " could not be read.");
                // The content type is guessed from the file name and sent both in the slot request
                // and on the upload.
                string contentType = MimeKit.MimeTypes.GetMimeType(name);
                var answer = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XAttribute("to", service),
                    new XElement(UploadNs + "request", new XAttribute("filename", name), new XAttribute("size", data.Length),
                        new XAttribute("content-type", contentType)))).ConfigureAwait(false);
                var slot = answer.Element(UploadNs + "slot");
                // An answer that is not a result, or one without a slot, means the server refused.
                if ((string)answer.Attribute("type") != "result" || slot == null)
                    throw new IOException("The server refused the file " + name + ".");
                var put = slot.Element(UploadNs + "put");
                string getUrl = (string)slot.Element(UploadNs + "get")?.Attribute("url");
                using (var request = new HttpRequestMessage(HttpMethod.Put, (string)put.Attribute("url")))
                {
                    request.Content = new ByteArrayContent(data.ToArray());
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                    // Headers the server lists for the PUT are copied as given, without
                    // validation.
                    foreach (var header in put.Elements(UploadNs + "header"))
                        request.Headers.TryAddWithoutValidation((string)header.Attribute("name"), header.Value);
                    using (var http = new HttpClient())
                    using (var response = await http.SendAsync(request).ConfigureAwait(false))
                        response.EnsureSuccessStatusCode();
                }
                // After the upload the link goes out as the body and as out-of-band data, and the
                // sent message is raised locally so it shows at once.
                var stanza = NewMessage(channel, thread);
                stanza.Add(new XElement(Client + "body", getUrl), new XElement(OobNs + "x", new XElement(OobNs + "url", getUrl)));
                Connection.Send(stanza);
                RaiseReceived(ReadMessage(stanza, channel, UserUin, Nick, IMFlags.Sent, DateTime.UtcNow));
            }
            if (!string.IsNullOrWhiteSpace(text))
            {
                // The text goes out as a separate message after the files; UniqueId is set only
                // from SendMessage's result, since a UniqueId set beforehand would make
                // SendMessage send a correction.
                var message = new IMMessageComposer(channel.ContactOid, MakeContact(channel, channel.Uin.Split('@')[0]), MakeContact(UserUin, Nick, IMContactType.Jabber, Configuration.ConfigurationUID), IMType.Jabber, UserUin,
                    IMFlags.Sent, DateTime.UtcNow, thread, string.Empty, IMManager.PlainText(text), MessageType.SentMessage, null, null, null, null) { ChannelIM = channel, Account = this };
                message.UniqueId = await SendMessage(message).ConfigureAwait(false);
                RaiseReceived(message);
            }
        }

        /// <summary>The server's item offering HTTP upload; null without one.</summary>
        private async Task<string> FindUploadService()
        {
            // Asks the domain for its items, then asks each item in turn for its features, and
            // stops at the first that announces the upload namespace; the search runs again on
            // every call.
            var items = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XAttribute("to", Domain),
                new XElement(DiscoItemsNs + "query"))).ConfigureAwait(false);
            foreach (string jid in items.Descendants(DiscoItemsNs + "item").Select(i => (string)i.Attribute("jid")))
            {
                var info = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XAttribute("to", jid),
                    new XElement(DiscoInfoNs + "query"))).ConfigureAwait(false);
                if (info.Descendants(DiscoInfoNs + "feature").Any(f => (string)f.Attribute("var") == UploadNs.NamespaceName))
                    return jid;
            }
            return null;
        }

        /// <summary>The server's item offering rooms (MUC); null without one.</summary>
        private async Task<string> FindRoomService()
        {
            // The same search as FindUploadService, matching the MUC namespace; it runs again on
            // every call, GetChannel included.
            var items = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XAttribute("to", Domain),
                new XElement(DiscoItemsNs + "query"))).ConfigureAwait(false);
            foreach (string jid in items.Descendants(DiscoItemsNs + "item").Select(i => (string)i.Attribute("jid")))
            {
                var info = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XAttribute("to", jid),
                    new XElement(DiscoInfoNs + "query"))).ConfigureAwait(false);
                if (info.Descendants(DiscoInfoNs + "feature").Any(f => (string)f.Attribute("var") == MucNs.NamespaceName))
                    return jid;
            }
            return null;
        }

        /// <summary>Makes a room of the server's room service, joins it and invites the members.</summary>
        public async Task<IContact> OpenMultichat(ContactIM[] members)
        {
            string service = await FindRoomService().ConfigureAwait(false) ?? throw new IOException("The server offers no rooms.");
            string room = "chat-" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@" + service;
            JoinRoom(room);
            foreach (var member in members)
            {
                // Mediated invitations: each is sent to the room, which passes it on to the
                // member.
                Connection.Send(new XElement(Client + "message", new XAttribute("to", room),
                    new XElement(MucUserNs + "x", new XElement(MucUserNs + "invite", new XAttribute("to", member.Uin)))));
            }
            // The room's presence may not have arrived yet, so the contact can come back with no
            // members.
            return GetRoomContact(room);
        }

        /// <summary>The conversation of the address; a room's address (of the server's room service) joins the room.</summary>
        public async Task<IContact> GetChannel(string uin)
        {
            // The resource is dropped; an address is treated as a room only when its domain equals
            // the discovered room service, and one without @ is always a person.
            string bare = XmppClient.GetBareJid(uin);
            string service = bare.Contains("@") ? bare.Substring(bare.IndexOf('@') + 1) : null;
            if (service == null || service != await FindRoomService().ConfigureAwait(false))
                return MakeContact(bare, bare.Split('@')[0], IMContactType.Jabber, Configuration.ConfigurationUID);
            JoinRoom(bare);
            return GetRoomContact(bare);
        }

        /// <summary>Enters the room with the user's nick (again after each reconnection).</summary>
        public void JoinRoom(string room)
        {
            // Added to the set before sending, so a reconnection rejoins the room even when this
            // send throws.
            lock (joinedRooms)
                joinedRooms.Add(room);
            SendJoin(room);
        }

        private void SendJoin(string room)
        {
            // Joins as room/nick and asks for up to 50 stanzas of history, which arrive as
            // messages carrying a delay stamp.
            Connection.Send(new XElement(Client + "presence", new XAttribute("to", room + "/" + Nick),
                new XElement(MucNs + "x", new XElement(MucNs + "history", new XAttribute("maxstanzas", "50")))));
        }

        public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
        {
            // Null or deleted messages allow nothing; the user's own may be edited, deleted and
            // reacted to, other people's only reacted to.
            if (message == null || message.Flags.HasFlag(IMFlags.Deleted))
                return ChatMessageActionType.None;
            return message.Flags.HasFlag(IMFlags.Outgoing)
                ? ChatMessageActionType.Edit | ChatMessageActionType.Delete | ChatMessageActionType.AddReaction
                : ChatMessageActionType.AddReaction;
        }

        public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, string userUin)
        {
            // Every channel allows sending, reactions and downloads; only rooms add invitations.
            var actions = ChatChannelActionType.SendMessage | ChatChannelActionType.SendReaction | ChatChannelActionType.DownloadFile;
            return channel.IsMultiUser ? actions | ChatChannelActionType.InviteToChannel : actions;
        }

        /// <summary>XMPP bodies are plain text, which carries emoji as its characters.</summary>
        public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.Emoji;

        /// <summary>An XMPP server has no emoji of its own.</summary>
        public IReadOnlyDictionary<string, string> CustomEmoji { get; } = new Dictionary<string, string>();

        /// <summary>Any emoji may be a reaction (XEP-0444).</summary>
        public IEnumerable<string> AllowedReactions { get; } = new string[0];

        public double? MaxEmojiVersion => null;

        /// <summary>
        /// Only the contacts folder exists; any other item type gets an empty list.
        /// </summary>
        public IEnumerable<Folder> GetHomeSet(ItemType type) => type == ItemType.Contact ? new[] { ContactsFolder } : new Folder[0];

        /// <summary>An xmpp: link opens the chat with its address (mentionchannel://host?contactId=address).</summary>
        public string TransformUriToLocal(Uri uri)
        {
            if (!uri.Scheme.Equals("xmpp", StringComparison.OrdinalIgnoreCase))
                return null;
            string address = uri.OriginalString.Substring(5).Split('?')[0].TrimStart('/');
            // The address is escaped, so its '@' becomes %40 in the result.
            return "mentionchannel://host?contactId=" + Uri.EscapeDataString(address);
        }

        /// <summary>The account sends and receives no encrypted messages: the text is the message's own.</summary>
        public string DecryptMessage(IIMMessage message) => message.Message;

        /// <summary>The account keeps no passphrase: nothing to forget.</summary>
        public void ClearPassphrase()
        {
        }

        /// <summary>Unread: a reply of someone else is newer than the last one read in the thread (any, when none was read).</summary>
        public bool IsThreadUnread(string channelUin, string thread)
        {
            // A message outside any thread is never reported unread here.
            if (string.IsNullOrEmpty(thread))
                return false;
            var messages = new IMHistory(this).GetMessages(channelUin);
            string read;
            lock (lastRead)
                lastRead.TryGetValue(channelUin + "/" + thread, out read);
            // When the stored id is not in history, readTime is MinValue and any incoming reply in
            // the thread counts as unread.
            var readTime = messages.FirstOrDefault(m => m.UniqueId == read)?.Time ?? DateTime.MinValue;
            return messages.Any(m => m.Thread == thread && m.Flags.HasFlag(IMFlags.Incoming) && m.Time > readTime);
        }

        public void SetLastRead(ContactIM channel, string messageId, string thread)
        {
            // Main-channel reads use an empty thread in the key; only those are also passed on to
            // IMManager.
            lock (lastRead)
                lastRead[channel.Uin + "/" + (thread ?? string.Empty)] = messageId;
            if (string.IsNullOrEmpty(thread))
                IMManager.Instance.SetLastRead(channel, messageId);
        }

        /// <summary>The thread's replies the history keeps (the server keeps threads only as messages).</summary>
        public Task<ChatPage> GetThreadReplies(string uin, string thread, string cursor, CancellationToken cancellationToken)
        {
            // Read from local history only; the cursor is not used, and all stored replies come
            // back in one page.
            var replies = new IMHistory(this).GetMessages(uin).Where(m => m.Thread == thread).Cast<IIMMessage>();
            return Task.FromResult(new ChatPage(replies, null, false, null, null));
        }

        public void DeleteHistory(IMType type, string uin)
        {
            // Removes local history through IMManager; nothing is sent to the server.
            IMManager.Instance.DeleteHistory(this, new ContactIM(uin, type, IMContactType.Jabber));
        }

        public Task SaveMessage(string messageId, string uin) => SetSaved(messageId, uin, true);

        public Task UnsaveMessage(string messageId, string uin) => SetSaved(messageId, uin, false);

        private Task SetSaved(string messageId, string uin, bool saved)
        {
            // Flips only the SavedMessage flag on the stored copy, locally; Update returning null
            // means the message was not found.
            if (new IMHistory(this).Update(uin, messageId, m => m.Flags = saved ? m.Flags | IMFlags.SavedMessage : m.Flags & ~IMFlags.SavedMessage) == null)
                throw new InvalidOperationException("The message is not in the history.");
            return Task.CompletedTask;
        }

        public event EventHandler<IMChatArchiveLoadedEventArgs> ArchiveMessagesLoaded;

        /// <summary>
        /// Answers inviterUin's subscription request (RFC 6121): Accept sends presence "subscribed"
        /// and asks for the inviter's presence back ("subscribe"); Reject sends "unsubscribed". A
        /// Jabber server has no requests to join it, so isJoinRequest changes nothing.
        /// </summary>
        public Task<Task> ApproveContact(string inviterUin, string contactOid, bool isJoinRequest, ApprovalAction action)
        {
            // The pending-request mark on the inviter's contact is cleared first, whatever the
            // answer.
            ContactsFolder.ContactItems.FindItemByComponentUid("xmpp:" + inviterUin)?.Card.SetValue(ContactIMExtensions.ApprovalProperty, null);
            if (action == ApprovalAction.Accept)
            {
                client.Send(new XElement(Client + "presence", new XAttribute("to", inviterUin), new XAttribute("type", "subscribed")));
                client.Send(new XElement(Client + "presence", new XAttribute("to", inviterUin), new XAttribute("type", "subscribe")));
            }
            else
            {
                client.Send(new XElement(Client + "presence", new XAttribute("to", inviterUin), new XAttribute("type", "unsubscribed")));
            }

            // Both branches send at once, so the returned tasks are already complete.
            return Task.FromResult(Task.CompletedTask);
        }

        /// <summary>A document shared over XMPP is a link to a file (XEP-0066): the file at its address, under its name.</summary>
        public Task<AttachmentInfo> ConvertSharedDocumentToFileAttachment(SharedContentDocument document)
        {
            // The content type is always application/octet-stream; the document's URL is kept for
            // the download.
            return Task.FromResult(new AttachmentInfo(document.Name, "application/octet-stream", document.Url));
        }

        /// <summary>Takes back the user's own subscription request to the contact of contactOid, at its address in the roster (presence "unsubscribe").</summary>
        public Task<Task> CancelApproveRequest(string inviterUin, string contactOid, bool isJoinRequest)
        {
            // The contact is found by contactOid among the folder's contacts; an unknown one sends
            // nothing.
            var contact = ContactsFolder.ContactItems.FirstOrDefault(c => c.PrimaryIM?.ContactOid == contactOid)?.PrimaryIM;
            if (contact == null)
                return Task.FromResult(Task.CompletedTask);
            client.Send(new XElement(Client + "presence", new XAttribute("to", contact.Uin), new XAttribute("type", "unsubscribe")));
            return Task.FromResult(Task.CompletedTask);
        }

        /// <summary>
        /// Reads the server's archive (XEP-0313) of the conversation: at most max messages before the
        /// time, oldest first; the user's own are outgoing. Raises ArchiveMessagesLoaded.
        /// </summary>
        public async Task<IReadOnlyList<IIMMessage>> LoadArchive(ContactIM channel, DateTime before, int max, CancellationToken cancellationToken)
        {
            // A room's archive is asked of the room itself (the iq goes to the room), while a
            // person's is the user's own archive filtered by "with".
            bool room = channel.ContactType == IMContactType.MultiUserChannelType;
            // The query id ties the result messages, which arrive as separate stanzas before the
            // iq answer, to this call.
            string queryId = Connection.NewId();
            var results = new List<XElement>();
            // Registered before the query is sent, so results arriving ahead of the answer have
            // somewhere to go.
            lock (archiveQueries)
                archiveQueries[queryId] = results;
            // The "end" field limits the search to messages before the given time, written in UTC
            // as ISO 8601 with milliseconds.
            var form = new XElement(DataNs + "x", new XAttribute("type", "submit"),
                new XElement(DataNs + "field", new XAttribute("var", "FORM_TYPE"), new XAttribute("type", "hidden"), new XElement(DataNs + "value", MamNs.NamespaceName)),
                new XElement(DataNs + "field", new XAttribute("var", "end"), new XElement(DataNs + "value", before.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture))));
            if (!room)
                form.Add(new XElement(DataNs + "field", new XAttribute("var", "with"), new XElement(DataNs + "value", channel.Uin)));
            // An empty RSM "before" asks for the last page, so the newest max messages before the
            // end time come back.
            var iq = new XElement(Client + "iq", new XAttribute("type", "set"),
                new XElement(MamNs + "query", new XAttribute("queryid", queryId), form,
                    new XElement(RsmNs + "set", new XElement(RsmNs + "max", max), new XElement(RsmNs + "before"))));
            if (room)
                iq.SetAttributeValue("to", channel.Uin);
            XElement answer;
            try
            {
                answer = await Connection.SendIqAsync(iq, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // Removed in finally, so a failed or cancelled request leaves no collector behind;
                // results for it that arrive later are dropped by the handler.
                lock (archiveQueries)
                    archiveQueries.Remove(queryId);
            }
            if ((string)answer.Attribute("type") != "result")
                throw new IOException("The server refused to read its archive.");
            var messages = new List<IIMMessage>();
            // Locked on the list itself, the lock the stanza handler takes to add to it.
            lock (results)
            {
                foreach (var forwarded in results)
                {
                    var stanza = forwarded.Element(Client + "message");
                    // Forwarded stanzas without a body are skipped, so reactions, retractions and
                    // chat states never show up here.
                    if (stanza?.Element(Client + "body") == null)
                        continue;
                    // A stanza without from came from the user's own account.
                    string from = (string)stanza.Attribute("from") ?? UserUin;
                    // In a room the user is recognized by nick, elsewhere by the bare address,
                    // ignoring case.
                    bool mine = room ? XmppClient.GetResource(from) == Nick : XmppClient.GetBareJid(from).Equals(UserUin, StringComparison.OrdinalIgnoreCase);
                    // The time comes from the forwarded delay stamp, read as UTC, or is the
                    // current time when there is none.
                    var time = DateTime.Parse((string)forwarded.Element(DelayNs + "delay")?.Attribute("stamp") ?? DateTime.UtcNow.ToString("o"), CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                    // In a room the sender is the full room/nick address; in a chat, another
                    // person's message is from the channel's address.
                    string senderUin = mine ? UserUin : room ? from : channel.Uin;
                    string senderName = mine ? Nick : room ? XmppClient.GetResource(from) : channel.Uin.Split('@')[0];
                    var flags = (mine ? IMFlags.Sent : IMFlags.Receive) | (room ? IMFlags.Broadcast : IMFlags.None);
                    messages.Add(ReadMessage(stanza, channel, senderUin, senderName, flags, time));
                }
            }
            ArchiveMessagesLoaded?.Invoke(this, new IMChatArchiveLoadedEventArgs(channel, messages));
            return messages;
        }

        /// <summary>
        /// Attachments the chat layer has stored are downloaded by their id through IMManager.
        /// </summary>
        public void DownloadAttachment(IMAccountAttachment attachment, Control owner) => IMManager.Instance.DownloadAttachment(attachment.Oid, this, owner);

        /// <summary>Downloads the file from the server into a place the user chooses.</summary>
        public async void DownloadAttachment(AttachmentInfo attachment, Control owner)
        {
            // Only I/O and HTTP errors are caught, and they are shown in a message box; nothing is
            // downloaded when the dialog is cancelled.
            using (var dialog = new SaveFileDialog { FileName = attachment.Filename, RestoreDirectory = true })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return;
                try
                {
                    using (var http = new HttpClient())
                    using (var source = await http.GetStreamAsync(attachment.Url))
                    using (var target = File.Create(dialog.FileName))
                        await source.CopyToAsync(target);
                }
                catch (Exception ex) when (ex is IOException || ex is HttpRequestException)
                {
                    MessageBox.Show(owner, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>The user's roster: its people go into the contacts folder.</summary>
        private async Task LoadRoster()
        {
            // Roster items are only added: a contact that has left the roster stays in the folder.
            var answer = await Connection.SendIqAsync(new XElement(Client + "iq", new XAttribute("type", "get"), new XElement(RosterNs + "query"))).ConfigureAwait(false);
            foreach (var item in answer.Descendants(RosterNs + "item"))
            {
                string jid = (string)item.Attribute("jid");
                string name = (string)item.Attribute("name");
                // An item without a name (or with an empty one) goes by the local part of its address.
                AddContact(jid, string.IsNullOrEmpty(name) ? jid.Split('@')[0] : name, IMContactType.Jabber);
            }
        }

        /// <summary>A contact of the address in the contacts folder (made when there is none).</summary>
        private ContactItem AddContact(string uin, string name, IMContactType contactType)
        {
            // Locked on the folder, so two threads adding the same address cannot make two
            // contacts; duplicates are found by the UID xmpp:address that MakeContact sets.
            lock (ContactsFolder)
            {
                var existing = ContactsFolder.ContactItems.FindItemByComponentUid("xmpp:" + uin);
                if (existing != null)
                    return existing;
                var contact = (ContactItem)MakeContact(uin, name, contactType, Configuration.ConfigurationUID);
                ContactsFolder.ContactItems.Add(contact);
                return contact;
            }
        }

        /// <summary>The room's contact: its members (URL) are the occupants the user has seen in it.</summary>
        public IContact GetRoomContact(string room)
        {
            // A new contact on each call; its members are the nicks seen so far, sorted and stored
            // as URL properties xmpp:room/nick.
            var contact = MakeContact(room, room.Split('@')[0], IMContactType.MultiUserChannelType, Configuration.ConfigurationUID);
            lock (roomOccupants)
            {
                if (roomOccupants.TryGetValue(room, out var occupants))
                {
                    foreach (string nick in occupants.OrderBy(n => n))
                        contact.Card.Properties.Add(new VProperty("URL", "xmpp:" + room + "/" + nick));
                }
            }
            return contact;
        }

        private XElement NewMessage(ContactIM channel, string thread)
        {
            // A channel counts as a room by its type or by being in the joined set, so a room
            // reached as a plain contact still gets type groupchat.
            bool room = channel.ContactType == IMContactType.MultiUserChannelType || IsRoom(channel.Uin);
            // Each message gets a fresh id from the client; that id is what later corrections,
            // retractions and reactions refer to.
            var stanza = new XElement(Client + "message", new XAttribute("to", channel.Uin), new XAttribute("type", room ? "groupchat" : "chat"),
                new XAttribute("id", Connection.NewId()));
            if (!string.IsNullOrEmpty(thread))
                stanza.Add(new XElement(Client + "thread", thread));
            return stanza;
        }

        private bool IsRoom(string jid)
        {
            lock (joinedRooms)
                return joinedRooms.Contains(XmppClient.GetBareJid(jid));
        }

        #endregion

        #region Receiving

        private void Client_StanzaReceived(object sender, XElement stanza)
        {
            // Presence goes to ReadPresence; stanzas that are neither presence nor message are
            // ignored here.
            if (stanza.Name == Client + "presence")
            {
                ReadPresence(stanza);
                return;
            }
            if (stanza.Name != Client + "message")
                return;
            // Archive results are messages that wrap a forwarded copy; they belong to a pending
            // LoadArchive and are never handled as live messages.
            var archived = stanza.Element(MamNs + "result");
            if (archived != null)
            {
                List<XElement> results;
                lock (archiveQueries)
                    archiveQueries.TryGetValue((string)archived.Attribute("queryid") ?? string.Empty, out results);
                // Results for unknown or finished queries are dropped.
                if (results != null && archived.Element(ForwardNs + "forwarded") is XElement forwarded)
                {
                    lock (results)
                        results.Add(forwarded);
                }
                return;
            }
            // A missing type means normal, as XMPP defines it, and a missing from means the server
            // domain.
            string type = (string)stanza.Attribute("type") ?? "normal";
            string from = (string)stanza.Attribute("from") ?? Domain;
            if (type == "error")
                return;

            // An invitation, which a room passes on, is accepted by joining the room at once; the
            // stanza gets no other handling.
            var invite = stanza.Element(MucUserNs + "x")?.Element(MucUserNs + "invite");
            if (invite != null)
            {
                JoinRoom(XmppClient.GetBareJid(from));
                return;
            }

            bool room = type == "groupchat";
            string channelUin = XmppClient.GetBareJid(from);
            // In a room the sender is the full room/nick address and the name is the nick; in a
            // chat they are the bare address and its local part.
            string senderUin = room ? from : channelUin;
            string senderName = room ? XmppClient.GetResource(from) : channelUin.Split('@')[0];
            // A room sends the user's own messages (and changes) back; they are known already.
            if (room && senderName == Nick)
                return;
            var channel = new ContactIM(channelUin, IMType.Jabber, room ? IMContactType.MultiUserChannelType : IMContactType.Jabber);
            string thread = (string)stanza.Element(Client + "thread");

            var replace = stanza.Element(CorrectNs + "replace");
            var retract = stanza.Element(RetractNs + "retract");
            var reactions = stanza.Element(ReactionsNs + "reactions");
            var body = stanza.Element(Client + "body");
            // One change is handled per stanza, checked in this order: retraction, reactions,
            // correction, plain body. A correction without a body is neither applied nor shown as
            // a new message.
            if (retract != null)
            {
                MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, (string)retract.Attribute("id"), IMMessageChange.Deleted, senderUin, null, null));
            }
            else if (reactions != null)
            {
                MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, (string)reactions.Attribute("id"), IMMessageChange.Reactions, senderUin, null,
                    reactions.Elements(ReactionsNs + "reaction").Select(r => r.Value).ToList()));
            }
            else if (replace != null && body != null)
            {
                MessageChanged?.Invoke(this, new IMMessageChangedEventArgs(channel, (string)replace.Attribute("id"), IMMessageChange.Edited, senderUin, body.Value, null));
            }
            else if (body != null)
            {
                var delay = stanza.Element(DelayNs + "delay");
                // Delayed messages, such as room history, keep their original time; the stamp is
                // read as UTC.
                DateTime time = delay != null
                    ? DateTime.Parse((string)delay.Attribute("stamp"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)
                    : DateTime.UtcNow;
                RaiseReceived(ReadMessage(stanza, channel, senderUin, senderName, IMFlags.Receive | (room ? IMFlags.Broadcast : IMFlags.None), time));
            }

            // A chat state is read from any message, with or without a body, so a message also
            // updates typing; the first element in the chat-state namespace is used.
            var state = stanza.Elements().FirstOrDefault(e => e.Name.Namespace == ChatStatesNs);
            if (state != null && FromXmppChatState(state.Name.LocalName) is ChatStateType chatState)
            {
                // The sender is added as a contact, so anyone who sends a chat state ends up in
                // the contacts folder.
                ChatStateChanged?.Invoke(this, new IMChatStateChangedEventArgs(MakeContact(channel, channelUin.Split('@')[0]), channel,
                    string.IsNullOrEmpty(thread) ? null : thread, AddContact(senderUin, senderName, IMContactType.Jabber), chatState));
            }
        }

        /// <summary>The XMPP chat state (XEP-0085) the user's state is sent as.</summary>
        private static string ToXmppChatState(ChatStateType state)
        {
            // The three local typing states all become composing, and both pause states become
            // paused.
            switch (state)
            {
                case ChatStateType.Composing:
                case ChatStateType.Typing:
                case ChatStateType.TypingContinue:
                    return "composing";
                case ChatStateType.Paused:
                case ChatStateType.TypingStopped:
                    return "paused";
                case ChatStateType.Inactive:
                    return "inactive";
                case ChatStateType.Disconnected:
                    return "gone";
                default:
                    // Gone (the user's state after a send, or in a new chat) keeps the user in the conversation.
                    return "active";
            }
        }

        /// <summary>What someone else's XMPP chat state tells; null for one unknown.</summary>
        private static ChatStateType? FromXmppChatState(string state)
        {
            // Both paused and inactive clear the typing display (None), and gone becomes
            // Disconnected.
            switch (state)
            {
                case "composing":
                    return ChatStateType.Typing;
                case "paused":
                case "inactive":
                    return ChatStateType.None;
                case "active":
                    return ChatStateType.Active;
                case "gone":
                    return ChatStateType.Disconnected;
                default:
                    return null;
            }
        }

        /// <summary>An occupant entering a room the user is in becomes a contact of it; one leaving is no longer among its members.</summary>
        private void ReadPresence(XElement stanza)
        {
            string from = (string)stanza.Attribute("from");
            if (from == null)
                return;
            // Presence without the MUC user element belongs to a person; with it, to a room
            // occupant.
            if (stanza.Element(MucUserNs + "x") == null)
            {
                ReadPersonPresence(stanza, from);
                return;
            }
            string room = XmppClient.GetBareJid(from);
            string nick = XmppClient.GetResource(from);
            // Presence of the room itself, with no nick, is ignored.
            if (nick.Length == 0)
                return;
            lock (roomOccupants)
            {
                if (!roomOccupants.TryGetValue(room, out var occupants))
                    roomOccupants[room] = occupants = new HashSet<string>();
                // An unavailable presence removes the nick; any other presence adds it.
                if ((string)stanza.Attribute("type") == "unavailable")
                    occupants.Remove(nick);
                else
                    occupants.Add(nick);
            }
            // Occupants become contacts under their full room/nick address.
            if ((string)stanza.Attribute("type") != "unavailable")
                AddContact(from, nick, IMContactType.Jabber);
        }

        /// <summary>A person's presence is kept on the person's contact (made when there is none).</summary>
        private void ReadPersonPresence(XElement stanza, string from)
        {
            string bare = XmppClient.GetBareJid(from);
            string type = (string)stanza.Attribute("type");
            // A subscription request waits on the person's contact for the user's answer (the chat with the person shows it).
            if (type == "subscribe")
                AddContact(bare, bare.Split('@')[0], IMContactType.Jabber).Card.SetValue(ContactIMExtensions.ApprovalProperty, "Contact");
            // The user's own presence, and any typed presence other than unavailable (subscribe,
            // subscribed, probe and the like), changes no status.
            if (bare.Equals(UserUin, StringComparison.OrdinalIgnoreCase) || (type != null && type != "unavailable"))
                return;
            // A show of away or xa counts as Away and dnd as DoNotDisturb; chat, a missing show or
            // anything else counts as Online.
            var status = type == "unavailable" ? OnlineStatus.Offline
                : (string)stanza.Element(Client + "show") switch
                {
                    "away" or "xa" => OnlineStatus.Away,
                    "dnd" => OnlineStatus.DoNotDisturb,
                    _ => OnlineStatus.Online
                };
            AddContact(bare, bare.Split('@')[0], IMContactType.Jabber).Card.SetValue(ContactIMExtensions.OnlineStatusProperty, status.ToString());
        }

        /// <summary>A message stanza as a chat message; a link sent as out-of-band data is its attachment.</summary>
        private IMMessageComposer ReadMessage(XElement stanza, ContactIM channel, string senderUin, string senderName, IMFlags flags, DateTime time)
        {
            // A stanza without an id gets 32 hex digits of a new GUID.
            string id = (string)stanza.Attribute("id") ?? Guid.NewGuid().ToString("N");
            string text = (string)stanza.Element(Client + "body") ?? string.Empty;
            var attachments = new List<IMAccountAttachment>();
            string url = (string)stanza.Element(OobNs + "x")?.Element(OobNs + "url");
            if (url != null)
            {
                // The file name is the link's last path segment, unescaped: a link ending in
                // report%202.pdf gives "report 2.pdf".
                string name = Uri.UnescapeDataString(new Uri(url).Segments.Last());
                attachments.Add(new IMAttachment(AttachmentOid(id, url), name, MimeKit.MimeTypes.GetMimeType(name), null, url, -1));
                // A body that is only the link, as SendFiles sends it, is blanked, so the file
                // shows without its address repeated as text.
                if (text == url)
                    text = string.Empty;
            }
            string thread = (string)stanza.Element(Client + "thread") ?? string.Empty;
            // Any thread marks the message as a thread reply; the subject is kept when the stanza
            // has one.
            return new IMMessageComposer(channel.ContactOid, MakeContact(channel, channel.Uin.Split('@')[0]), MakeContact(senderUin, senderName, IMContactType.Jabber, Configuration.ConfigurationUID),
                IMType.Jabber, senderUin, flags, time, thread, (string)stanza.Element(Client + "subject") ?? string.Empty, text,
                MessageType.UserMessage | (thread.Length > 0 ? MessageType.ThreadReply : MessageType.None), id, attachments, null, null)
            {
                ChannelIM = channel,
                Account = this
            };
        }

        /// <summary>The id of a message's file: the first eight bytes of the hash of the message's id and the link.</summary>
        private static ulong AttachmentOid(string messageId, string url)
        {
            // The same id and link always give the same value, so the attachment keeps its id each
            // time the message is read.
            using (var sha = System.Security.Cryptography.SHA1.Create())
                return BitConverter.ToUInt64(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(messageId + " " + url)), 0);
        }

        private void RaiseReceived(IIMMessage message)
        {
            MessageReceived?.Invoke(this, new IMMessageEventArgs(message));
        }

        /// <summary>
        /// A contact standing for the address: its card has the name, the address (IMPP, and UID
        /// xmpp:address), what the address stands for and the chat account's id.
        /// </summary>
        public static IContact MakeContact(string uin, string name, IMContactType contactType = IMContactType.Jabber, string accountId = null)
        {
            // The UID xmpp:address on the card is what AddContact and ApproveContact find contacts
            // by.
            var card = new VCard { FormattedName = name };
            card.SetValue("UID", "xmpp:" + uin);
            card.SetValue("IMPP", "xmpp:" + uin);
            card.SetValue(ContactIMExtensions.ContactTypeProperty, contactType.ToString());
            if (accountId != null)
                card.SetValue(ContactIMExtensions.AccountProperty, accountId);
            return new ContactItem(card);
        }

        /// <summary>
        /// Uses the channel's own contact type, so a room channel gives a room contact.
        /// </summary>
        private IContact MakeContact(ContactIM channel, string name) => MakeContact(channel.Uin, name, channel.ContactType, Configuration.ConfigurationUID);

        /// <summary>The chat address of a contact (its first xmpp: IMPP); null without one.</summary>
        public static ContactIM GetContactIM(IContact contact) => contact?.PrimaryIM;

        #endregion
    }
}
