using System.Linq;
using MailClient.Accounts;
using MailClient.Contact;
using MailClient.Storage.Application;
using MailClient.Storage.Application.IM;

namespace MailClient.IM
{
    /// <summary>
    /// The conversation a chat view shows: the account, the person or channel, the thread, and where
    /// the view starts.
    /// </summary>
    public class ChatProperties
    {
        public ChatProperties(IIMAccount account, IContact contact, ContactIM contactIM, string thread)
        {
            IMAccount = account;
            Contact = contact;
            ContactIM = contactIM;
            Thread = string.IsNullOrEmpty(thread) ? null : thread;
        }

        public IIMAccount IMAccount { get; }

        /// <summary>The person or channel chatted with.</summary>
        public IContact Contact { get; }

        public ContactIM ContactIM { get; }

        /// <summary>The thread shown; null for the conversation itself.</summary>
        public string Thread { get; }

        /// <summary>Thread replies are shown under their messages.</summary>
        public bool ShowThreadReplies { get; set; }

        /// <summary>Only the messages that mention the user are shown.</summary>
        public bool ShowMyMentions { get; set; }

        /// <summary>Each message links to its channel (when messages of several channels are shown).</summary>
        public bool ShowChannelLink { get; set; }

        /// <summary>The message the view jumps to once shown; null for the newest.</summary>
        public string MessageId { get; set; }

        /// <summary>The text to highlight in the message jumped to.</summary>
        public string TextToHighlight { get; set; }

        /// <summary>The text highlighted in every message shown (a search's words); null for none.</summary>
        public string HighlightText { get; set; }

        /// <summary>The account's chat contacts (members of channels are found there).</summary>
        public Folder ContactFolder => IMAccount.GetHomeSet(ItemType.Contact).First();

        /// <summary>The account's chat messages (its history, Folder.ChatMessageItems); kept nowhere.</summary>
        public Folder ChatFolder => chatFolder ?? (chatFolder = new Folder(IMAccount, "Chat", ItemType.None));

        private Folder chatFolder;

        /// <summary>In a thread: the message it started from, shown first.</summary>
        public IIMMessage ThreadMessage { get; set; }

        /// <summary>With thread replies shown: the reply to jump to once shown.</summary>
        public IMMessage ThreadSelectedMessage { get; set; }

        /// <summary>The jump to ThreadSelectedMessage was made.</summary>
        public bool ThreadAnchorJumpedTo { get; set; }

        /// <summary>The message selected once the history is shown; null for none.</summary>
        public string PreselectedMessageId { get; set; }

        /// <summary>Showing the messages records the newest as read.</summary>
        public bool UpdateLastRead { get; set; } = true;

        /// <summary>Only starred messages are shown.</summary>
        public bool ShowStarred { get; set; }

        /// <summary>Messages can be answered in threads.</summary>
        public bool CanReplyToMessage => IMAccount.Capabilities.HasFlag(IMAccountCapabilities.Threads);
    }
}
