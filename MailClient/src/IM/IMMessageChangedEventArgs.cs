using System;
using System.Collections.Generic;
using MailClient.Contact;

namespace MailClient.IM
{
    /// <summary>A message of a conversation was corrected, taken back or reacted to.</summary>
    public class IMMessageChangedEventArgs : EventArgs
    {
        public IMMessageChangedEventArgs(ContactIM channelIM, string messageId, IMMessageChange change, string userUin, string text, IReadOnlyList<string> reactions)
        {
            ChannelIM = channelIM;
            MessageId = messageId;
            Change = change;
            UserUin = userUin;
            Text = text;
            Reactions = reactions;
        }

        public ContactIM ChannelIM { get; }

        public string MessageId { get; }

        public IMMessageChange Change { get; }

        /// <summary>Who changed it.</summary>
        public string UserUin { get; }

        /// <summary>The corrected text (Edited).</summary>
        public string Text { get; }

        /// <summary>All the reactions the user now has on it (Reactions).</summary>
        public IReadOnlyList<string> Reactions { get; }
    }
}
