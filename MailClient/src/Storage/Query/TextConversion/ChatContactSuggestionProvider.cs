using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Contact;
using MailClient.IM;
using MailClient.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;

namespace MailClient.Storage.Query.TextConversion
{
    /// <summary>
    /// The chat contacts whose name or chat address holds the text typed: those of the folder (and
    /// of the other folders given) whose address stands for one of the contact types, only the
    /// members of the channel when one is set; each with its presence.
    /// </summary>
    public class ChatContactSuggestionProvider
    {
        private readonly Folder folder;
        private readonly IEnumerable<Folder> otherFolders;
        private readonly IMContactType? contactTypes;
        private readonly OnlineStatusLocalizer localizer;

        public ChatContactSuggestionProvider(Folder folder, IEnumerable<Folder> otherFolders, IMContactType? contactTypes, OnlineStatusLocalizer localizer)
        {
            this.folder = folder;
            this.otherFolders = otherFolders ?? Enumerable.Empty<Folder>();
            this.contactTypes = contactTypes;
            this.localizer = localizer;
        }

        /// <summary>Only the members of this channel are suggested; null for any contact.</summary>
        public ContactItem Channel { get; set; }

        /// <summary>Contacts with a mail address but no chat address are suggested too.</summary>
        public bool ShowContacts { get; set; }

        /// <summary>At most max contacts matching the text, by name.</summary>
        public IReadOnlyList<ContactWithAddress> GetSuggestions(string text, int max)
        {
            var members = Channel == null ? null : new HashSet<string>(Channel.URIs.Select(u => u.Url), StringComparer.OrdinalIgnoreCase);
            return new[] { folder }.Concat(otherFolders)
                .SelectMany(f => f.ContactItems)
                .Where(c => IsSuggested(c) && (members == null || members.Contains(c.ComponentUid ?? string.Empty)))
                .Where(c => Matches(c, text ?? string.Empty))
                .OrderBy(c => c.Caption, StringComparer.CurrentCultureIgnoreCase)
                .Take(max)
                .Select(c => new ContactWithAddress(c, c.PrimaryEmailAddress == null ? null : MailAddress.Create(c.PrimaryEmailAddress)) { Text = GetText(c) })
                .ToList();
        }

        private bool IsSuggested(ContactItem contact)
        {
            var im = contact.PrimaryIM;
            if (im == null)
                return ShowContacts && contact.PrimaryEmailAddress != null;
            return contactTypes == null || (im.ContactType & contactTypes.Value) != 0;
        }

        private static bool Matches(ContactItem contact, string text) =>
            contact.Caption.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0
            || contact.InstantMessengers.Any(im => im.Uin.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);

        /// <summary>The contact's name, with its presence when the account knows it.</summary>
        private string GetText(ContactItem contact)
        {
            var status = contact.OnlineStatus;
            return status == null ? contact.Caption : $"{contact.Caption} ({localizer.GetText(status.Value)})";
        }
    }
}
