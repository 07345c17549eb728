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

        public const string OnlineStatusProperty = "X-IM-STATUS";

        /// <summary>The contact asks to add the user as a contact (its value the request's ApprovalType); the user has not answered yet.</summary>
        public const string ApprovalProperty = "X-IM-APPROVAL";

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

            /// <summary>Who may see the contact (the card's CLASS).</summary>
            public ContactPrivacyClass PrivacyClass => new ContactPrivacyClass(contact.Card.GetValue("CLASS"));

            /// <summary>The presence the chat account last saw of the contact; null when it saw none.</summary>
            public MailClient.IM.OnlineStatus? OnlineStatus => Enum.TryParse(contact.Card.GetValue(OnlineStatusProperty), out MailClient.IM.OnlineStatus status) ? status : null;

            /// <summary>The first mail address; null without one.</summary>
            public string PrimaryEmailAddress => contact.Card.Emails.FirstOrDefault();
        }

        /// <summary>The channel the contact stands for (by its first chat address).</summary>
        public static MailClient.IM.ChannelInfo GetChannelInfo(this IContact contact)
        {
            var im = contact.PrimaryIM;
            return im == null ? MailClient.IM.ChannelInfo.Empty : new MailClient.IM.ChannelInfo(im.Uin, im.ContactType);
        }

        /// <summary>GetChannelInfo, or Empty for no contact.</summary>
        public static MailClient.IM.ChannelInfo GetChannelInfoOrEmpty(this IContact contact) => contact == null ? MailClient.IM.ChannelInfo.Empty : contact.GetChannelInfo();

        /// <summary>The item whose UID is the one given; null without one.</summary>
        public static MailClient.Storage.Application.Contact.ContactItem FindItemByComponentUid(this MailClient.Storage.Application.Contact.ContactItemCollection items, string componentUid)
        {
            return items.FirstOrDefault(i => i.ComponentUid == componentUid);
        }

        /// <summary>The item of the chat address given; null without one.</summary>
        public static MailClient.Storage.Application.Contact.ContactItem FindItemByUniqueId(this MailClient.Storage.Application.Contact.ContactItemCollection items, string uin)
        {
            return items.FirstOrDefault(i => i.InstantMessengers.Any(im => im.Uin == uin));
        }
    }
}
