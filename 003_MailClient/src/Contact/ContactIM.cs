namespace MailClient.Contact
{
    /// <summary>
    /// A contact's address on a chat service.
    /// </summary>
    public class ContactIM
    {
        public ContactIM(string uin)
        {
            Uin = uin;
        }

        public ContactIM(string uin, IMType imType, IMContactType contactType)
            : this(uin)
        {
            IMType = imType;
            ContactType = contactType;
        }

        /// <summary>The contact's id on the service (an XMPP address, a user id...).</summary>
        public string Uin { get; }

        /// <summary>The id the service uses for the conversation; the uin itself for XMPP.</summary>
        public string SpecificUin => Uin;

        public IMType IMType { get; set; } = IMType.Jabber;

        public IMContactType ContactType { get; set; } = IMContactType.Jabber;

        /// <summary>The id of the local contact it belongs to.</summary>
        public ulong ContactOid { get; set; }

        /// <summary>The id of the last message of the conversation the user has read.</summary>
        public string LastRead { get; set; }
    }
}
