using System;

namespace MailClient.Storage.Mail
{
    /// <summary>What the store keeps of a message's state besides its text.</summary>
    [Flags]
    public enum MailFlags
    {
        None = 0,
        /// <summary>The message has been read.</summary>
        Read = 1,
        /// <summary>The message came in since the folder was last looked at.</summary>
        Recent = 2,
        /// <summary>Replied to.</summary>
        Answered = 4,
        Forwarded = 8,
        /// <summary>Flagged for follow-up.</summary>
        Flag = 16,
        /// <summary>A message being written, not sent yet.</summary>
        Draft = 32,
        /// <summary>Marked deleted, kept in its folder until it is purged.</summary>
        Deleted = 64,
        /// <summary>The sender's list has been subscribed to.</summary>
        Subscribed = 128,
        /// <summary>Its whole text is in the store.</summary>
        Downloaded = 256,
        /// <summary>The user let its remote content show.</summary>
        UnsafeContentUnblocked = 512,
        /// <summary>The read receipt it asks for has been sent or turned down.</summary>
        OutNoMDNSentFlagged = 1024,
        /// <summary>The read receipt it asks for has been sent.</summary>
        MDNSent = 4096,

        /// <summary>Sent by the user (a copy kept outside the Sent folder).</summary>
        SentByMe = 8192
    }
}
