using MailClient.IM;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.IM.Query
{
    /// <summary>The messages of a type (those whose type has its flags).</summary>
    public class MessageTypeQuery : QueryCondition, IIMMessageQuery
    {
        public MessageTypeQuery(MessageType messageType)
        {
            MessageType = messageType;
        }

        public MessageType MessageType { get; }

        public bool Matches(IMMessage message) => message.MessageType.HasFlag(MessageType);

        /// <summary>A mail is no chat message.</summary>
        public override bool Matches(MailItem item) => false;
    }
}
