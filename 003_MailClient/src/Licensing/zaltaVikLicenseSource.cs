using System.Collections.Generic;
using MailClient.Utils;

namespace MailClient.Licensing
{
    /// <summary>
    /// The maker's own licence, activated with a licence key.
    /// </summary>
    public class zaltaVikLicenseSource
    {
        private const string LicenseKeyValueName = "LicenseKey";

        /// <summary>
        /// The parameters that name the activated licence on the maker's pages: its key, or none
        /// when no licence was activated.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> GetActivatedLicenseAdditionalParameters()
        {
            string key = RegistrySettings.GetValue(LicenseKeyValueName, string.Empty);
            if (!string.IsNullOrEmpty(key))
                yield return new KeyValuePair<string, string>("licenseKey", key);
        }
    }
}
