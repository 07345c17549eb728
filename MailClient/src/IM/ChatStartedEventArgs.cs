using System;
using System.Windows.Forms;

namespace MailClient.IM
{
    /// <summary>A chat was asked for: the chat view shows the conversation with the history provider.</summary>
    public class ChatStartedEventArgs : EventArgs
    {
        public ChatStartedEventArgs(Control owner, ChatProperties properties, IMessageHistoryProvider historyProvider)
        {
            Owner = owner;
            Properties = properties;
            HistoryProvider = historyProvider;
        }

        /// <summary>The control it was asked from; null from outside a window.</summary>
        public Control Owner { get; }

        public ChatProperties Properties { get; }

        public IMessageHistoryProvider HistoryProvider { get; }

        /// <summary>Set by the handler that showed the chat.</summary>
        public bool Handled { get; set; }
    }
}
