using System.Collections.Generic;
using System.Linq;

namespace MailClient.IM
{
    /// <summary>
    /// A page of a conversation's messages (oldest first), as a history provider hands it.
    /// </summary>
    public class ChatPage
    {
        public static readonly ChatPage Empty = new ChatPage(Enumerable.Empty<IIMMessage>(), null, false, null, null);

        public static readonly ChatPage Failed = new ChatPage(Enumerable.Empty<IIMMessage>(), null, true, null, null);

        public ChatPage(IEnumerable<IIMMessage> messages, string olderCursor, bool hasError, string laterCursor, string error)
        {
            Messages = messages.ToList();
            OlderCursor = olderCursor;
            HasError = hasError;
            LaterCursor = laterCursor;
            Error = error;
        }

        public IReadOnlyList<IIMMessage> Messages { get; }

        /// <summary>The id of the message older pages end before; null when there are none.</summary>
        public string OlderCursor { get; }

        /// <summary>The messages could not be had.</summary>
        public bool HasError { get; }

        /// <summary>The id of the message later pages start after; null when there are none.</summary>
        public string LaterCursor { get; }

        public string Error { get; }

        /// <summary>The error as the user is told it; null without one.</summary>
        public string LocalizedError => Error;

        /// <summary>Older pages follow this one.</summary>
        public bool HasMorePages => OlderCursor != null;

        /// <summary>The server's archive is still being read for it.</summary>
        public bool ArchiveLoading { get; set; }
    }
}
