using System.Linq;
using MailClient.Contact;
using MailClient.Mail;
using MailClient.VObject;

namespace MailClient.Storage.Application.Contact
{
    /// <summary>
    /// A contact of the local store, kept as its vCard.
    /// </summary>
    public class ContactItem : IContact
    {
        public ContactItem(VCard card)
        {
            Card = card;
        }

        /// <summary>A new item with a copy of the contact's card.</summary>
        public ContactItem(IContact contact)
            : this(VCard.ParseCards(contact.Card.Compose()).Single())
        {
        }

        public VCard Card { get; }

        public ContactType Type => ContactCard.GetContactType(Card);

        public System.Collections.Generic.IEnumerable<ContactEmail> Emails => ContactCard.GetEmails(Card);

        public System.Collections.Generic.IEnumerable<ContactMember> Members => ContactCard.GetMembers(Card);

        public ContactName Name => ContactCard.GetName(Card);

        /// <summary>The folder holding the item; null before it is put in one.</summary>
        public Folder Folder { get; internal set; }

        public ItemFlags Flags { get; set; }

        /// <summary>The formatted name, else the organization, else the first e-mail address.</summary>
        public string Caption => FirstNonEmpty(Card.FormattedName, Card.Organization, Card.Emails.FirstOrDefault()) ?? string.Empty;

        public string Organization => Card.Organization;

        /// <summary>The name the contact is known by (its formatted name, else its organization); null without one.</summary>
        public string BaseCaption => FirstNonEmpty(Card.FormattedName, Card.Organization);

        /// <summary>The picture kept for its first address; null without one.</summary>
        public System.Drawing.Image Avatar => Program.AvatarManager?.GetAvatar(Card.Emails.FirstOrDefault());

        /// <summary>The card's X-FILE-AS name, else the caption.</summary>
        public string FileAs => FirstNonEmpty(Card.GetValue("X-FILE-AS"), Caption) ?? string.Empty;

        /// <summary>The preferred e-mail address, with the contact's name; null without one.</summary>
        public ContactEmail PrimaryEmail => Card.Emails.FirstOrDefault() is string email ? new ContactEmail(new MailAddress(email, Card.FormattedName ?? string.Empty)) : null;

        private static string FirstNonEmpty(params string[] values) => values.FirstOrDefault(v => !string.IsNullOrWhiteSpace(v));

        public override string ToString() => Caption;
    }
}
