/*
 * Reports whether a resource string is translated for the current culture; English always counts
 * as translated.
 */
using System.Resources;
using Foundation;
using MailClient.Common.AppSettings;
using MailClient.Contracts.Translations;

namespace MailClient.Utils
{
    public static class ResourcesUtils
    {
        public static bool IsResourceLocalized(ResourceManager manager, string name)
        {
            if (CultureChanger.Instance.CurrentCulture.TwoLetterISOLanguageName == "en")
            {
                return true;
            }
            // Identical text in both cultures means the lookup fell back to the invariant
            // resource.
            return manager.GetString(name) != manager.GetString(name, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
