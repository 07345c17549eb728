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

        /// <summary>The licence activated; null while the program runs on the free licence.</summary>
        public MailClient.Licensing.MicrosoftStore.LicenseInfo License { get; private set; }

        /// <summary>The program runs on the free licence, with its restrictions.</summary>
        public bool DemoMode => License == null;

        /// <summary>
        /// Keeps the licence key (save) to be activated with: the licence is what the maker's
        /// licence server grants for it, so until then the program stays on the free licence.
        /// </summary>
        public void Activate(string licenseKey, bool showMessage, bool save)
        {
            if (save)
                RegistrySettings.SetValue(LicenseKeyValueName, licenseKey);
            if (showMessage)
                MailClient.Common.UI.MessageBox.Show(Resources.Licensing_base.LicenseKeyKept, BrandingUtils.ShortBrandName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>Tells which licence the program runs on.</summary>
        public void ShowLicenseForm()
        {
            MailClient.Common.UI.MessageBox.Show(DemoMode ? Resources.Licensing_base.RunningOnFreeLicense : Resources.Licensing_base.RunningLicensed, BrandingUtils.ShortBrandName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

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
