using System.Collections.Generic;
using System.Linq;

namespace MailClient.VObject
{
    /// <summary>A vCard: a contact's name, organization and e-mail addresses.</summary>
    public class VCard : VComponent
    {
        public VCard()
            : base("VCARD")
        {
        }

        /// <summary>The formatted name (FN).</summary>
        public string FormattedName
        {
            get => GetValue("FN");
            set => SetValue("FN", value);
        }

        /// <summary>The organization's name: the first part of ORG.</summary>
        public string Organization
        {
            get => GetValue("ORG")?.Split(';')[0];
            set => SetValue("ORG", value);
        }

        /// <summary>The e-mail addresses, the preferred one (TYPE=PREF or PREF=1) first.</summary>
        public IEnumerable<string> Emails => Properties.Where(p => p.Name == "EMAIL")
            .OrderBy(p => p.Parameters.TryGetValue("TYPE", out var type) && type.ToUpperInvariant().Contains("PREF") || p.Parameters.ContainsKey("PREF") ? 0 : 1)
            .Select(p => p.Value);

        /// <summary>The vCards of a text; its other objects are skipped.</summary>
        public static List<VCard> ParseCards(string text)
        {
            return Parse(text, name => name == "VCARD" ? new VCard() : null).OfType<VCard>().ToList();
        }
    }
}
