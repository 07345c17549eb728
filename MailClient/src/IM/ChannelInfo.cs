using MailClient.Contact;

namespace MailClient.IM
{
    /// <summary>
    /// What the chat knows of a channel (a conversation with a person, or a room): what it stands
    /// for, which tells what the user may do in it.
    /// </summary>
    public class ChannelInfo
    {
        /// <summary>No channel (any account's actions in general).</summary>
        public static readonly ChannelInfo Empty = new ChannelInfo(null, IMContactType.None);

        public ChannelInfo(string uin, IMContactType contactType)
        {
            Uin = uin;
            ContactType = contactType;
        }

        /// <summary>The channel's address; null for Empty.</summary>
        public string Uin { get; }

        public IMContactType ContactType { get; }

        /// <summary>A channel of several users (a room).</summary>
        public bool IsMultiUser => (ContactType & IMContactType.ChatChannel) != 0;
    }
}
