using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Contact;
using MailClient.Storage.Application.IM;

namespace MailClient.IM
{
    /// <summary>
    /// The history of a conversation (or of one thread of it) as the data folder keeps it (IMHistory),
    /// by pages of PageSize messages. Without a start message the view starts at the newest page;
    /// with one, at the page ending with it, and later pages follow. Once the kept history has no
    /// older page, the server's archive gives the older messages (kept then too) until it has none.
    /// </summary>
    public class LocalHistoryProvider : IMessageHistoryProvider
    {
        public const int PageSize = 30;

        private readonly IIMAccount account;
        private readonly ContactIM channel;
        private readonly string thread;
        private readonly string startMessageId;
        private CancellationTokenSource reading;
        /// <summary>The index (in the history, oldest first) of the oldest message handed, and the one after the newest.</summary>
        private int oldestIndex;
        private int laterIndex;
        private bool started;
        private bool archiveRead;

        public LocalHistoryProvider(IIMAccount account, ContactIM channel, string thread = null, string startMessageId = null)
        {
            this.account = account;
            this.channel = channel;
            this.thread = string.IsNullOrEmpty(thread) ? null : thread;
            this.startMessageId = startMessageId;
        }

        public DateTime OldestMessageDate { get; private set; } = DateTime.UtcNow;

        public bool HasOlderMessages => !started || oldestIndex > 0 || CanReadArchive;

        public bool HasLaterMessages => started && laterIndex < Load().Count;

        public bool IsDownloading => reading != null;

        /// <summary>The server's archive may have older messages: it has not come back empty, and the account is connected.</summary>
        private bool CanReadArchive => thread == null && !archiveRead && account.IsConnected();

        /// <summary>The conversation's messages the view shows (those of the thread in a thread), oldest first; drafts are not among them.</summary>
        private List<IMMessage> Load()
        {
            return new IMHistory(account).GetMessages(channel.Uin)
                .Where(m => !m.Flags.HasFlag(IMFlags.Draft))
                .Where(m => thread == null ? !m.MessageType.HasFlag(MessageType.ThreadReply) : m.Thread == thread || m.UniqueId == thread)
                .ToList();
        }

        private void Start(List<IMMessage> messages)
        {
            started = true;
            int end = messages.Count;
            if (startMessageId != null)
            {
                int at = messages.FindIndex(m => m.UniqueId == startMessageId);
                if (at >= 0)
                    end = at + 1;
            }
            oldestIndex = laterIndex = end;
        }

        public async Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken)
        {
            using (var stop = Begin(cancellationToken))
            {
                try
                {
                    var messages = Load();
                    if (!started)
                        Start(messages);
                    if (oldestIndex == 0 && CanReadArchive)
                    {
                        var before = messages.Count > 0 ? messages[0].Time : DateTime.UtcNow;
                        var archived = await account.LoadArchive(channel, before, PageSize, stop.Token).ConfigureAwait(false);
                        var history = new IMHistory(account);
                        int added = archived.Count(m => history.AddIMMessage(m) != null);
                        archiveRead = added == 0;
                        messages = Load();
                        oldestIndex += added;
                        laterIndex += added;
                    }
                    int from = Math.Max(0, oldestIndex - PageSize);
                    var page = messages.Skip(from).Take(oldestIndex - from).ToList();
                    oldestIndex = from;
                    return Page(page);
                }
                catch (OperationCanceledException)
                {
                    return ChatPage.Empty;
                }
                catch (System.IO.IOException)
                {
                    return ChatPage.Failed;
                }
            }
        }

        public Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken)
        {
            using (var stop = Begin(cancellationToken))
            {
                var messages = Load();
                if (!started)
                    Start(messages);
                if (stop.IsCancellationRequested)
                    return Task.FromResult(ChatPage.Empty);
                var page = messages.Skip(laterIndex).Take(PageSize).ToList();
                laterIndex += page.Count;
                return Task.FromResult(Page(page));
            }
        }

        private CancellationTokenSource Begin(CancellationToken cancellationToken)
        {
            var stop = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            reading = stop;
            return stop;
        }

        private ChatPage Page(List<IMMessage> page)
        {
            reading = null;
            if (page.Count > 0 && page[0].Time < OldestMessageDate)
                OldestMessageDate = page[0].Time;
            return new ChatPage(page, HasOlderMessages ? page.FirstOrDefault()?.UniqueId : null, false,
                HasLaterMessages ? page.LastOrDefault()?.UniqueId : null, null);
        }

        public void Interrupt() => reading?.Cancel();

        public void Reset()
        {
            started = false;
            archiveRead = false;
            oldestIndex = laterIndex = 0;
            OldestMessageDate = DateTime.UtcNow;
        }

        public ChatMessageActionType GetSupportedMessageActions(IIMMessage message) => account.GetSupportedMessageActions(message);

        public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channelInfo) => account.GetSupportedChannelActions(channelInfo, null);

        public void Dispose() => Interrupt();
    }
}
