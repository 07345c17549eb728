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

        private string contactOid;

        /// <summary>The id of the local contact it belongs to: the one set, else one made of the address (GetOid).</summary>
        public string ContactOid
        {
            get => contactOid ?? GetOid(Uin).ToString("x16");
            set => contactOid = value;
        }

        /// <summary>The id an address gives: the first eight bytes of the SHA-1 of its lower-case form.</summary>
        public static ulong GetOid(string uin)
        {
            using (var sha = System.Security.Cryptography.SHA1.Create())
                return System.BitConverter.ToUInt64(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes((uin ?? string.Empty).ToLowerInvariant())), 0);
        }

        /// <summary>The id of the last message of the conversation the user has read.</summary>
        public string LastRead { get; set; }

        /// <summary>How many messages came after the last one read.</summary>
        public int UnreadCount { get; set; }
    }
}
