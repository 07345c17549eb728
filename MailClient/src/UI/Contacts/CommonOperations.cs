using System.Linq;
using MailClient.Contact;

namespace MailClient.UI.Contacts
{
    public static class CommonOperations
    {
        /// <summary>
        /// The name a contact is shown and filed under: title, first, middle and last name and
        /// suffix, as far as given; the company's name when the contact has no name.
        /// </summary>
        public static string ComposeAlias(ContactName name, string companyName)
        {
            var parts = new[] { name?.Title, name?.FirstName, name?.MiddleName, name?.LastName, name?.Suffix }.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim());
            string alias = string.Join(" ", parts);
            return alias.Length > 0 ? alias : companyName?.Trim() ?? string.Empty;
        }
    }
}
