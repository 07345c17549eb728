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
        SavedMessage = 128,
        /// <summary>Marked by the user as important.</summary>
        Starred = 256,
        /// <summary>Told by the chat system, not by a user.</summary>
        SystemMessage = 512,
        /// <summary>Handed to the server, not yet confirmed.</summary>
        Sending = 1024,
        /// <summary>Shown once and not kept.</summary>
        SecretMessage = 2048,
        /// <summary>A reply in a thread.</summary>
        Reply = 4096,
        /// <summary>Its attachment is text shown in a monospace font.</summary>
        MonospaceAttachment = 8192,
        /// <summary>Its attachment is HTML shown as the message.</summary>
        HtmlAttachment = 16384,
        /// <summary>A message that deletes itself after a while.</summary>
        EdelMessage = 32768
    }
}
