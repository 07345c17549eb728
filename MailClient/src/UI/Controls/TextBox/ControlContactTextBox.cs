using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;
using MailClient.Contact;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Contact;
using MailClient.Storage.Query.TextConversion;

namespace MailClient.UI.Controls.TextBox
{
    /// <summary>
    /// A text box of contacts separated by ';': as a name is typed it suggests the contacts that match
    /// (SuggestionProvider's, and those of SuggestionsContactsAccounts' contacts); a contact chosen
    /// takes the typed name's place and is then one of the TextBlocks as a ContactTextBlock.
    /// </summary>
    public class ControlContactTextBox : ControlSuggestionTextBox<ContactWithAddress>
    {
        private const int MaxSuggestions = 10;
        private static readonly char[] Separators = { ';', ',' };

        /// <summary>The contacts chosen, by the text they were put in as.</summary>
        private readonly Dictionary<string, ContactItem> chosen = new Dictionary<string, ContactItem>(StringComparer.CurrentCultureIgnoreCase);

        public ControlContactTextBox()
        {
            SuggestionNeeded += (sender, e) => SetSuggestions(GetSuggestions(CurrentPart).ToArray());
        }

        public ChatContactSuggestionProvider SuggestionProvider { get; set; }

        /// <summary>Contacts that have a chat address are suggested.</summary>
        public bool ShowChatContacts { get; set; } = true;

        /// <summary>Groups of contacts are suggested.</summary>
        public bool ShowExpandableDistributionLists { get; set; } = true;

        /// <summary>Chat accounts whose contacts are suggested besides the provider's; null for none.</summary>
        public IEnumerable<IAccount> SuggestionsContactsAccounts { get; set; }

        /// <summary>A contact chosen is written by its name only, else by its name and chat address.</summary>
        public bool UseShortNames { get; set; }

        /// <summary>The parts of the text between the separators, those standing for chosen contacts as ContactTextBlocks.</summary>
        public IReadOnlyList<TextBlock> TextBlocks => Text.Split(Separators)
            .Select(p => p.Trim())
            .Where(p => p.Length > 0)
            .Select(p => chosen.TryGetValue(p, out var contact) ? new ContactTextBlock(p, contact) : new TextBlock(p))
            .ToList();

        /// <summary>The part being typed: after the last separator.</summary>
        private string CurrentPart => Text.Substring(Text.LastIndexOfAny(Separators) + 1).Trim();

        private IEnumerable<ContactWithAddress> GetSuggestions(string text)
        {
            if (text.Length == 0)
                return Enumerable.Empty<ContactWithAddress>();
            var suggestions = SuggestionProvider?.GetSuggestions(text, MaxSuggestions) ?? (IEnumerable<ContactWithAddress>)new ContactWithAddress[0];
            var others = (SuggestionsContactsAccounts ?? Enumerable.Empty<IAccount>()).OfType<IIMAccount>()
                .SelectMany(a => a.GetHomeSet(ItemType.Contact))
                .Select(f => new ChatContactSuggestionProvider(f, null, null, MailClient.IM.OnlineStatusLocalizer.Instance).GetSuggestions(text, MaxSuggestions));
            return suggestions.Concat(others.SelectMany(s => s))
                .Where(s => ShowChatContacts || s.Contact.PrimaryIM == null)
                .Where(s => ShowExpandableDistributionLists || s.Contact.Type != ContactType.Group)
                .GroupBy(s => s.Contact.ComponentUid ?? s.Contact.Caption)
                .Select(g => g.First())
                .Take(MaxSuggestions);
        }

        protected override void ChooseSuggestion(ContactWithAddress suggestion, ConfirmationSource confirmationSource)
        {
            var contact = suggestion.Contact;
            string name = UseShortNames || contact.PrimaryIM == null ? contact.Caption : $"{contact.Caption} <{contact.PrimaryIM.Uin}>";
            chosen[name] = contact;
            Text = Text.Substring(0, Text.LastIndexOfAny(Separators) + 1) + (Text.LastIndexOfAny(Separators) >= 0 ? " " : string.Empty) + name + "; ";
            SelectionStart = Text.Length;
        }
    }
}
