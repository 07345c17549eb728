using MailClient.Mail;

namespace MailClient.Storage.Application.Conversation
{
    /// <summary>Someone who wrote or received a message of a conversation.</summary>
    public class ConversationPerson
    {
        public ConversationPerson(MailAddress address)
        {
            Address = address;
        }

        public MailAddress Address { get; }

        public override string ToString() => Address.ToString();
    }
}
