using MailClient.Mail;

namespace MailClient.Contact
{
    /// <summary>An e-mail address of a contact, with the contact's name.</summary>
    public class ContactEmail
    {
        public ContactEmail(MailAddress email)
        {
            Email = email;
        }

        /// <summary>An address with its label and notes, of the kind given.</summary>
        public ContactEmail(MailAddress email, string label, string note, ContactEmailType type)
            : this(email)
        {
            Label = label;
            Note = note;
            Type = type;
        }

        public MailAddress Email { get; }

        public string Label { get; }

        public string Note { get; }

        public ContactEmailType Type { get; } = ContactEmailType.Other;
    }
}
