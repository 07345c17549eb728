using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MailClient.Contact;
using MailClient.IM;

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
    }
}
