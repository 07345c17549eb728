using System.Text.RegularExpressions;

namespace MailClient.Mail
{
    /// <summary>A mailing list's List-Id (RFC 2919): its description and its id ("list.example.org").</summary>
    public class ListId
    {
        public ListId(string description, string id)
        {
            Description = description ?? string.Empty;
            Id = id;
        }

        public string Description { get; }

        public string Id { get; }

        /// <summary>Parses "Description &lt;id&gt;" (or a bare id); null for an empty value.</summary>
        public static ListId Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            Match match = Regex.Match(value, @"^(.*?)<([^>]+)>");
            if (!match.Success)
                return new ListId(string.Empty, value.Trim());
            return new ListId(MailHeaderDictionary.DecodeRfc2047Value(match.Groups[1].Value.Trim().Trim('"')), match.Groups[2].Value.Trim());
        }

        /// <summary>The description, or the id when there is none.</summary>
        public string ToShortString() => string.IsNullOrEmpty(Description) ? Id : Description;

        public override string ToString() => string.IsNullOrEmpty(Description) ? "<" + Id + ">" : Description + " <" + Id + ">";
    }
}
