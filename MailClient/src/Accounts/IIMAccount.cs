using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MailClient.Accounts.IM;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    /// <summary>
    /// A running chat account.
    /// </summary>
    public interface IIMAccount : IAccount
    {
        IIMAccountConfiguration IMConfiguration { get; }

        IMAccountCapabilities Capabilities { get; }

        ChatSpecialFolderType SupportedSpecialFolderTypes { get; }

        /// <summary>The user's own address on the service; null before the account has connected.</summary>
        string UserUin { get; }

        /// <summary>Whether the connection to the server is up now.</summary>
        bool IsConnected();

        /// <summary>Whether the account has channels of several users (their messages name their senders).</summary>
        bool SupportsChannels();

        /// <summary>The connection went up or down.</summary>
        event EventHandler<OnlineStatusEventArgs> OnlineChanged;

        /// <summary>A message came (or one the user sent elsewhere came back).</summary>
        event EventHandler<IMMessageEventArgs> MessageReceived;

        /// <summary>A message was corrected, taken back or reacted to.</summary>
        event EventHandler<IMMessageChangedEventArgs> MessageChanged;

        /// <summary>Someone started or stopped typing.</summary>
        event EventHandler<IMChatStateChangedEventArgs> ChatStateChanged;

        /// <summary>
        /// Sends a message (a correction when its UniqueId names the one corrected); returns the id it
        /// was sent with.
        /// </summary>
        Task<string> SendMessage(IIMMessage message);

        /// <summary>Tells the conversation what the user is doing (typing, stopped...).</summary>
        void SendChatState(ContactIM channel, string thread, ChatStateType state);

        /// <summary>Takes back a message the user sent.</summary>
        Task DeleteMessage(ContactIM channel, IIMMessage message);

        Task AddReaction(ContactIM channel, MessageReaction reaction);

        Task DeleteReaction(ContactIM channel, MessageReaction reaction);

        /// <summary>Sends files (their streams and names), with the text as a message after them when it is not empty.</summary>
        Task SendFiles(ContactIM channel, string thread, List<(Stream, string)> files, string text);

        /// <summary>Makes a channel with the members in it; returns it.</summary>
        Task<IContact> OpenMultichat(ContactIM[] members);

        /// <summary>The conversation of the address (a person, or a channel the user then joins).</summary>
        Task<IContact> GetChannel(string uin);

        /// <summary>What the user may do to the message in this account.</summary>
        ChatMessageActionType GetSupportedMessageActions(IIMMessage message);

        /// <summary>What the user (or, given, the user of the address) may do in the channel; Empty asks of the account in general.</summary>
        ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, string userUin);

        /// <summary>The formatting its messages may carry.</summary>
        ChatAllowedTextFormatting AllowedTextFormatting { get; }

        /// <summary>The server's own emoji: name to picture URL.</summary>
        IReadOnlyDictionary<string, string> CustomEmoji { get; }

        /// <summary>The only reactions the server takes; empty when any emoji may be one.</summary>
        IEnumerable<string> AllowedReactions { get; }

        /// <summary>The newest emoji version the server shows; null for all.</summary>
        double? MaxEmojiVersion { get; }

        /// <summary>The account's folders of the type (its chat contacts for contacts).</summary>
        IEnumerable<Folder> GetHomeSet(ItemType type);

        /// <summary>A link of the service as the program's own (chat addresses open their chat); null keeps the link.</summary>
        string TransformUriToLocal(Uri uri);

        /// <summary>The text of an encrypted message; empty when it can't be read.</summary>
        string DecryptMessage(IIMMessage message);

        /// <summary>Forgets the passphrase of the account's encrypted messages.</summary>
        void ClearPassphrase();

        /// <summary>Whether the thread has replies the user has not read.</summary>
        bool IsThreadUnread(string channelUin, string thread);

        /// <summary>Records the last message of the conversation (or thread) the user has read.</summary>
        void SetLastRead(ContactIM channel, string messageId, string thread);

        /// <summary>The replies of the thread (the page after the cursor; null for the first).</summary>
        Task<ChatPage> GetThreadReplies(string uin, string thread, string cursor, CancellationToken cancellationToken);

        /// <summary>Deletes the conversation's history.</summary>
        void DeleteHistory(IMType type, string uin);

        /// <summary>Marks the message saved (kept among the user's saved messages).</summary>
        Task SaveMessage(string messageId, string uin);

        Task UnsaveMessage(string messageId, string uin);

        /// <summary>
        /// Reads the server's archive of the conversation: at most max messages before the time,
        /// oldest first (raising ArchiveMessagesLoaded).
        /// </summary>
        Task<IReadOnlyList<IIMMessage>> LoadArchive(ContactIM channel, DateTime before, int max, CancellationToken cancellationToken);

        /// <summary>The server's archive of a conversation was read.</summary>
        event EventHandler<IMChatArchiveLoadedEventArgs> ArchiveMessagesLoaded;

        /// <summary>Downloads a message's file (when needed) and saves a copy where the user chooses.</summary>
        void DownloadAttachment(IMAccountAttachment attachment, Control owner);

        /// <summary>Downloads a file the server offers and saves it where the user chooses.</summary>
        void DownloadAttachment(AttachmentInfo attachment, Control owner);

        /// <summary>The file a document the service shares stands for, to be downloaded; null when the service gives none.</summary>
        Task<AttachmentInfo> ConvertSharedDocumentToFileAttachment(MailClient.IM.SharedContentDocument document);

        /// <summary>
        /// Answers the request of inviterUin to add the user as a contact (a request to join the
        /// server with isJoinRequest); the task given ends once the answer is done.
        /// </summary>
        Task<Task> ApproveContact(string inviterUin, string contactOid, bool isJoinRequest, ApprovalAction action);

        /// <summary>Takes back the user's own request to contactOid (to join the server with isJoinRequest); the task given ends once it is done.</summary>
        Task<Task> CancelApproveRequest(string inviterUin, string contactOid, bool isJoinRequest);
    }
}
