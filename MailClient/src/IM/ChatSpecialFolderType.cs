using System;

namespace MailClient.IM
{
    /// <summary>The kinds of conversation lists a chat account keeps.</summary>
    [Flags]
    public enum ChatSpecialFolderType
    {
        None = 0,
        /// <summary>Conversations with one person.</summary>
        Chats = 1,
        /// <summary>Channels of several users, made by inviting them.</summary>
        MultiChannel = 2,
        /// <summary>Channels found on the server.</summary>
        ChannelsDiscovery = 4
    }
}
