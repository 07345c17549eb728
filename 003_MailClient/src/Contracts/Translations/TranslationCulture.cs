using System.Globalization;

namespace MailClient.Contracts.Translations
{
    /// <summary>
    /// The culture that a stored language name asks for.
    /// </summary>
    public static class TranslationCulture
    {
        /// <summary>
        /// The culture named, e.g. "de" or "pt-BR"; null when the name is blank or names no
        /// culture, so the caller keeps the system's language.
        /// </summary>
        public static CultureInfo FromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            try
            {
                return CultureInfo.GetCultureInfo(name.Trim());
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
