using MailClient.Storage.Application.Contact;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>A part of a contact text box's text that stands for a contact chosen among the suggestions.</summary>
    public class ContactTextBlock : TextBlock
    {
        public ContactTextBlock(string text, ContactItem contact)
            : base(text)
        {
            Contact = contact;
        }

        public ContactItem Contact { get; }
    }
}
