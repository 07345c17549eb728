using System;
using System.Collections.Generic;
using MailClient.Contact;
using MailClient.IM;

namespace MailClient.Accounts
{
    /// <summary>The server's archive of a conversation was read (its messages are in the history now).</summary>
    public class IMChatArchiveLoadedEventArgs : EventArgs
    {
        public IMChatArchiveLoadedEventArgs(ContactIM channel, IReadOnlyList<IIMMessage> messages)
        {
            Channel = channel;
            Messages = messages;
        }

        public ContactIM Channel { get; }

        public IReadOnlyList<IIMMessage> Messages { get; }
    }
}
