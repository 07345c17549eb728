using MailClient.Contact;
using MailClient.Storage.Application.IM;
using MailClient.Storage.Application.Mail;
using MailClient.Storage.Query;

namespace MailClient.Storage.IM.Query
{
    /// <summary>The messages of one conversation: of the chat service, with the contact of the id (ContactIM.ContactOid).</summary>
    public class UserQuery : QueryCondition, IIMMessageQuery
    {
        public UserQuery(IMType imType, string contactOid)
        {
            IMType = imType;
            ContactOid = contactOid;
        }

        public IMType IMType { get; }

        public string ContactOid { get; }

        public bool Matches(IMMessage message) => message.ChannelIM.IMType == IMType && message.ChannelIM.ContactOid == ContactOid;

        /// <summary>A mail is no chat message.</summary>
        public override bool Matches(MailItem item) => false;
    }
}
