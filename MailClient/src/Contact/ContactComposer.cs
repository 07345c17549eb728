/*
 * Collects a new contact's kind and e-mail list and builds a vCard from them whenever Card is
 * read. Since the card is rebuilt on every read, Members, Name, Caption and FileAs always reflect
 * the current Emails list; name and members are read back out of that fresh card through
 * ContactCard.
 */
using System.Collections.Generic;
using System.Linq;
using MailClient.VObject;

namespace MailClient.Contact
{
    /// <summary>
    /// A contact being made: its kind and e-mail addresses; its card (vCard) is made of them.
    /// </summary>
    public class ContactComposer : IContact
    {
        public ContactComposer(ContactType type)
        {
            Type = type;
        }

        public ContactType Type { get; }

        public List<ContactEmail> Emails { get; } = new List<ContactEmail>();

        IEnumerable<ContactEmail> IContact.Emails => Emails;

        public IEnumerable<ContactMember> Members => ContactCard.GetMembers(Card);

        public ContactName Name => ContactCard.GetName(Card);

        public VCard Card
        {
            get
            {
                var card = new VCard();
                var first = Emails.FirstOrDefault()?.Email;
                // The display name is the first address's name, else that address, else an empty
                // string when there are no emails.
                card.FormattedName = string.IsNullOrEmpty(first?.Name) ? first?.Address ?? string.Empty : first.Name;
                // Only a group gets a KIND property; other kinds write none.
                if (Type == ContactType.Group)
                    card.Properties.Add(new VProperty("KIND", "group"));
                foreach (var email in Emails)
                {
                    // Each address becomes an EMAIL property whose TYPE is the enum name in upper
                    // case.
                    card.Properties.Add(new VProperty("EMAIL", email.Email.Address, new Dictionary<string, string> { ["TYPE"] = email.Type.ToString().ToUpperInvariant() }));
                }
                return card;
            }
        }

        public string Caption => Card.FormattedName ?? string.Empty;

        public string FileAs => Caption;
    }
}
