using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailClient.Accounts;
using MailClient.Storage.Application.IM;
using MailClient.UI.Chat;

namespace MailClient.IM
{
    /// <summary>
    /// The history of a conversation (or of one thread of it) as the data folder keeps it (IMHistory),
    /// by pages of PageSize messages. Without a start message the view starts at the newest page;
    /// with one, at the page ending with it, and later pages follow.
    /// </summary>
    public class LocalHistoryProvider : IMessageHistoryProvider
    {
        public const int PageSize = 30;

        private readonly IIMAccount account;
        private readonly string channelUin;
        private readonly string thread;
        private readonly string startMessageId;
        private CancellationTokenSource reading;
        /// <summary>The index (in the history, oldest first) of the oldest message handed, and the one after the newest.</summary>
        private int oldestIndex;
        private int laterIndex;
        private bool started;

        public LocalHistoryProvider(IIMAccount account, string channelUin, string thread = null, string startMessageId = null)
        {
            this.account = account;
            this.channelUin = channelUin;
            this.thread = string.IsNullOrEmpty(thread) ? null : thread;
            this.startMessageId = startMessageId;
        }

        public DateTime OldestMessageDate { get; private set; } = DateTime.UtcNow;

        public bool HasOlderMessages => !started || oldestIndex > 0;

        public bool HasLaterMessages => started && laterIndex < Load().Count;

        public bool IsDownloading => reading != null;

        /// <summary>The conversation's messages the view shows (those of the thread in a thread), oldest first; drafts are not among them.</summary>
        private List<IMMessage> Load()
        {
            return new IMHistory(account).GetMessages(channelUin)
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

        public Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken)
        {
            return Read(cancellationToken, messages =>
            {
                if (!started)
                    Start(messages);
                int from = Math.Max(0, oldestIndex - PageSize);
                var page = messages.Skip(from).Take(oldestIndex - from).ToList();
                oldestIndex = from;
                return page;
            });
        }

        public Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken)
        {
            return Read(cancellationToken, messages =>
            {
                if (!started)
                    Start(messages);
                var page = messages.Skip(laterIndex).Take(PageSize).ToList();
                laterIndex += page.Count;
                return page;
            });
        }

        private Task<ChatPage> Read(CancellationToken cancellationToken, Func<List<IMMessage>, List<IMMessage>> take)
        {
            var stop = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            reading = stop;
            try
            {
                var messages = Load();
                if (stop.IsCancellationRequested)
                    return Task.FromResult(ChatPage.Empty);
                var page = take(messages);
                if (page.Count > 0 && page[0].Time < OldestMessageDate)
                    OldestMessageDate = page[0].Time;
                return Task.FromResult(new ChatPage(page, HasOlderMessages ? page.FirstOrDefault()?.UniqueId : null, false,
                    HasLaterMessages ? page.LastOrDefault()?.UniqueId : null, null));
            }
            finally
            {
                reading = null;
                stop.Dispose();
            }
        }

        public void Interrupt() => reading?.Cancel();

        public void Reset()
        {
            started = false;
            oldestIndex = laterIndex = 0;
            OldestMessageDate = DateTime.UtcNow;
        }

        public ChatMessageActionType GetSupportedMessageActions(IIMMessage message) => account.GetSupportedMessageActions(message);

        public void Dispose() => Interrupt();
    }
}
