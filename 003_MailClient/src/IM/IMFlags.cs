using System;

namespace MailClient.IM
{
    /// <summary>
    /// The direction and state of a chat message.
    /// </summary>
    [Flags]
    public enum IMFlags
    {
        None = 0,
        /// <summary>Came from the other side.</summary>
        Receive = 1,
        Incoming = Receive,
        /// <summary>Sent by the account's user.</summary>
        Sent = 2,
        Outgoing = Sent,
        /// <summary>Kept only here (a draft), never sent.</summary>
        Draft = 4,
        Local = Draft,
        /// <summary>Sent to a channel (a room) rather than to one person.</summary>
        Broadcast = 8,
        Encrypt = 16,
        /// <summary>Taken back by its sender.</summary>
        Deleted = 32,
        /// <summary>Corrected by its sender after it was sent.</summary>
        Edited = 64,
        SavedMessage = 128
    }
}
