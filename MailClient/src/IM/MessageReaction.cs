namespace MailClient.IM
{
    /// <summary>A reaction to put on (or take off) a message.</summary>
    public class MessageReaction
    {
        public MessageReaction(string messageId, string name, string code)
        {
            MessageId = messageId;
            Name = name;
            Code = code;
        }

        public string MessageId { get; }

        /// <summary>The emoji's short name.</summary>
        public string Name { get; }

        /// <summary>The emoji itself.</summary>
        public string Code { get; }
    }
}
