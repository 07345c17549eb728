using System;

namespace MailClient.Accounts
{
    /// <summary>
    /// What a chat account can do over its server; the chat hides what an account lacks.
    /// </summary>
    [Flags]
    public enum IMAccountCapabilities
    {
        None = 0,
        /// <summary>Files go with messages.</summary>
        AttachmentSendingReceiving = 1,
        /// <summary>Channels whose members change (users invited and leaving).</summary>
        DynamicChannels = 2,
        /// <summary>Channels named with # in messages.</summary>
        ChannelHashtags = 4,
        /// <summary>@mentions of channel members.</summary>
        ChannelAttribution = 8,
        /// <summary>Messages come as HTML and are shown as they are.</summary>
        SupportsHtmlMessages = 16,
        SUPPORTS_ONLY_ONE_ATTACHMENT_PER_MESSAGE = 32,
        /// <summary>Channels of several users besides conversations with one.</summary>
        MultichannelAndChat = 64,
        COM_AUTH = 128,
        /// <summary>Typing states are sent and shown.</summary>
        ChatStates = 256,
        /// <summary>Sent messages can be corrected.</summary>
        MessageEditing = 512,
        /// <summary>Sent messages can be taken back.</summary>
        MessageDeleting = 1024,
        Reactions = 2048,
        Threads = 4096
    }
}
