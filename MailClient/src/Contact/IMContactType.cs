using System;

namespace MailClient.Contact
{
    /// <summary>
    /// What a chat address stands for: a person, or a kind of channel.
    /// </summary>
    [Flags]
    public enum IMContactType
    {
        None = 0,
        /// <summary>A person on an XMPP server.</summary>
        Jabber = 1,
        /// <summary>A channel named with #.</summary>
        HashChannelType = 2,
        /// <summary>A room of several users (an XMPP MUC room).</summary>
        MultiUserChannelType = 4,
        TeamChannelType = 8,
        Group = 16,
        Channel = 32,
        /// <summary>A person of an account whose conversations are kept as chats on the server.</summary>
        CalDav = 64,
        /// <summary>A chat of several people made by inviting them.</summary>
        GroupChat = 128,
        /// <summary>An invitation into a channel not yet accepted.</summary>
        ChannelInvitation = 256,
        /// <summary>Another name of Jabber.</summary>
        Xmpp = Jabber,
        /// <summary>Any person.</summary>
        IMChannelType = Jabber | CalDav,
        /// <summary>Any kind of channel.</summary>
        ChatChannel = HashChannelType | MultiUserChannelType | TeamChannelType | Group | Channel | GroupChat
    }
}
