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

        public MailAddress Email { get; }
    }
}
