using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.VObject;

namespace MailClient.Contact
{
    /// <summary>
    /// A contact's chat addresses, as its card keeps them: IMPP (xmpp: addresses), with
    /// X-IM-CONTACT-TYPE (what the address stands for, an IMContactType), X-IM-ACCOUNT (the id of the
    /// chat account it belongs to) and URL (a channel's members, by their UID).
    /// </summary>
    public static class ContactIMExtensions
    {
        public const string ContactTypeProperty = "X-IM-CONTACT-TYPE";

        public const string AccountProperty = "X-IM-ACCOUNT";

        extension(IContact contact)
        {
            /// <summary>Its chat addresses (those of the xmpp: scheme).</summary>
            public IEnumerable<ContactIM> InstantMessengers
            {
                get
                {
                    Enum.TryParse(contact.Card.GetValue(ContactTypeProperty), out IMContactType contactType);
                    return contact.Card.Properties.Where(p => p.Name == "IMPP" && p.Value.StartsWith("xmpp:", StringComparison.OrdinalIgnoreCase))
                        .Select(p => new ContactIM(p.Value.Substring(5), IMType.Jabber, contactType == IMContactType.None ? IMContactType.Jabber : contactType))
                        .ToList();
                }
            }

            /// <summary>Its first chat address; null without one.</summary>
            public ContactIM PrimaryIM => contact.InstantMessengers.FirstOrDefault();

            /// <summary>The card's UID: the contact's identity among those of its account.</summary>
            public string ComponentUid => contact.Card.GetValue("UID");

            /// <summary>The id of the chat account the contact belongs to; null for none.</summary>
            public string AccountId => contact.Card.GetValue(AccountProperty);

            /// <summary>A channel's members: the UIDs of their contacts (the card's URLs).</summary>
            public IEnumerable<ContactHomepage> URIs => contact.Card.Properties.Where(p => p.Name == "URL").Select(p => new ContactHomepage(p.Value)).ToList();
        }
    }
}
