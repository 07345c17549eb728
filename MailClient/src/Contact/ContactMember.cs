namespace MailClient.Contact
{
    /// <summary>A member of a contact group: its address and the name it is shown by.</summary>
    public class ContactMember
    {
        public ContactMember(string email, string commonName)
        {
            Email = email;
            CommonName = commonName;
        }

        /// <summary>The member's mail address; null for a member known by another kind of address.</summary>
        public string Email { get; }

        /// <summary>The member's name; null without one.</summary>
        public string CommonName { get; }
    }
}
