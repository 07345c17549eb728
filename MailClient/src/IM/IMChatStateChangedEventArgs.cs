using System;
using MailClient.Contact;

namespace MailClient.IM
{
    /// <summary>Someone in a conversation started or stopped typing.</summary>
    public class IMChatStateChangedEventArgs : EventArgs
    {
        public IMChatStateChangedEventArgs(IContact channel, ContactIM channelIM, string thread, IContact contact, ChatStateType newChatState)
        {
            Channel = channel;
            ChannelIM = channelIM;
            Thread = thread;
            Contact = contact;
            NewChatState = newChatState;
        }

        public IContact Channel { get; }

        public ContactIM ChannelIM { get; }

        /// <summary>The thread typed in; null for the conversation itself.</summary>
        public string Thread { get; }

        /// <summary>The one typing (its caption is the name shown).</summary>
        public IContact Contact { get; }

        public ChatStateType NewChatState { get; }
    }
}
