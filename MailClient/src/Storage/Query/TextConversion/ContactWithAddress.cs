using MailClient.Mail;
using MailClient.Storage.Application.Contact;

namespace MailClient.Storage.Query.TextConversion
{
    /// <summary>A contact suggested with the address it is suggested by.</summary>
    public class ContactWithAddress
    {
        public ContactWithAddress(ContactItem contact, MailAddress address)
        {
            Contact = contact;
            Address = address;
        }

        public ContactItem Contact { get; }

        /// <summary>Its mail address; null for a contact known by its chat address only.</summary>
        public MailAddress Address { get; }

        /// <summary>Set by the provider: the contact's name with what it tells of it (its presence).</summary>
        public string Text { get; set; }

        public override string ToString() => Text ?? Contact.Caption;
    }
}
