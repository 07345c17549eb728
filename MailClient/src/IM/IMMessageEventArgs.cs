using System;

namespace MailClient.IM
{
    /// <summary>A chat message was sent or came.</summary>
    public class IMMessageEventArgs : EventArgs
    {
        public IMMessageEventArgs(IIMMessage message)
        {
            Message = message;
        }

        public IIMMessage Message { get; }
    }
}
