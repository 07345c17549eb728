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
        Database = 1024
    }
}
