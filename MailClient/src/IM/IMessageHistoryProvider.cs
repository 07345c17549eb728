using System;
using System.Threading;
using System.Threading.Tasks;

namespace MailClient.IM
{
    /// <summary>
    /// Hands a conversation's history to the chat view page by page: older pages as the user scrolls
    /// up, later ones when the view started inside the history.
    /// </summary>
    public interface IMessageHistoryProvider : IDisposable
    {
        /// <summary>The time of the oldest message handed so far; now before any.</summary>
        DateTime OldestMessageDate { get; }

        bool HasOlderMessages { get; }

        bool HasLaterMessages { get; }

        /// <summary>Whether a page is being read now.</summary>
        bool IsDownloading { get; }

        /// <summary>The page before the oldest handed (the newest page at first).</summary>
        Task<ChatPage> GetOlderMessages(CancellationToken cancellationToken);

        /// <summary>The page after the newest handed.</summary>
        Task<ChatPage> GetLaterMessages(CancellationToken cancellationToken);

        /// <summary>Stops the page being read (it comes back empty).</summary>
        void Interrupt();

        /// <summary>Starts again as new: nothing handed yet.</summary>
        void Reset();

        ChatMessageActionType GetSupportedMessageActions(IIMMessage message);

        /// <summary>What the user may do in the channel.</summary>
        ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel);
    }
}
