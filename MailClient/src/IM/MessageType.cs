using System;

namespace MailClient.IM
{
    /// <summary>
    /// What a chat message is. A message of the conversation is a UserMessage (one the user sent is
    /// one too); the thread flags tell its place in a thread.
    /// </summary>
    [Flags]
    public enum MessageType
    {
        None = 0,
        UserMessage = 1,
        SentMessage = UserMessage,
        PublicMeetingInfo = 2,
        Media = 4,
        Call = 8,
        Image = 16,
        File = 32,
        /// <summary>A reply in a thread.</summary>
        ReplyMessage = 64,
        ThreadReply = ReplyMessage,
        /// <summary>A thread reply also shown in its channel.</summary>
        BroadcastMessage = 128,
        /// <summary>The message a thread started from.</summary>
        ThreadParent = 256,
        PhoneCall = 512,
        /// <summary>Kept in the local history only (a draft).</summary>
        Database = 1024,
        /// <summary>Told by the server (someone joined, the topic changed...), not written by a user.</summary>
        ServerMessage = 2048,
        /// <summary>A thread was started on the message.</summary>
        ThreadAdded = 4096,
        /// <summary>It quotes (answers) another message of a thread.</summary>
        Quote = 8192,
        /// <summary>A plain text line (of a file transfer, a notice...).</summary>
        Text = 16384,
        /// <summary>An invitation into a channel.</summary>
        GroupInvitation = 32768,
        /// <summary>Written in a public channel.</summary>
        ChannelPublic = 65536
    }
}
