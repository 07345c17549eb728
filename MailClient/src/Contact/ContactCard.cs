using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Mail;
using MailClient.VObject;

namespace MailClient.Contact
{
    /// <summary>What a contact's vCard says of its kind, name, addresses and (for a group) members.</summary>
    public static class ContactCard
    {
        /// <summary>A group for KIND:group (vCard 4) or X-ADDRESSBOOKSERVER-KIND:group; else a contact.</summary>
        public static ContactType GetContactType(VCard card)
        {
            string kind = card.GetValue("KIND") ?? card.GetValue("X-ADDRESSBOOKSERVER-KIND");
            return string.Equals(kind, "group", StringComparison.OrdinalIgnoreCase) ? ContactType.Group : ContactType.Contact;
        }

        /// <summary>The EMAIL lines, each with the contact's formatted name.</summary>
        public static IEnumerable<ContactEmail> GetEmails(VCard card)
        {
            return card.Properties.Where(p => p.Name == "EMAIL" && !string.IsNullOrWhiteSpace(p.Value))
                .Select(p => new ContactEmail(new MailAddress(p.Value.Trim(), card.FormattedName ?? string.Empty))).ToList();
        }

        /// <summary>
        /// A group's members: MEMBER (vCard 4) and X-ADDRESSBOOKSERVER-MEMBER lines, a mailto:
        /// value giving the address, the CN parameter the name.
        /// </summary>
        public static IEnumerable<ContactMember> GetMembers(VCard card)
        {
            foreach (var property in card.Properties.Where(p => p.Name == "MEMBER" || p.Name == "X-ADDRESSBOOKSERVER-MEMBER"))
            {
                string value = property.Value?.Trim() ?? string.Empty;
                string email = value.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(value.Substring(7)) : null;
                property.Parameters.TryGetValue("CN", out var name);
                yield return new ContactMember(email, name);
            }
        }

        /// <summary>The parts of N, with the formatted name (FN) as the name shown.</summary>
        public static ContactName GetName(VCard card)
        {
            var parts = (card.Properties.FirstOrDefault(p => p.Name == "N")?.RawValue ?? string.Empty).Split(';');
            string Part(int index) => index < parts.Length && parts[index].Length > 0 ? parts[index].Replace("\\,", ",") : null;
            return new ContactName
            {
                LastName = Part(0),
                FirstName = Part(1),
                MiddleName = Part(2),
                Title = Part(3),
                Suffix = Part(4),
                DisplayName = card.FormattedName ?? string.Empty
            };
        }
    }
}
