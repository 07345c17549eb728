using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Common.UI;
using MailClient.Licensing.Restrictions;
using MailClient.Resources;
using MailClient.UI;
using TaskDialog = MailClient.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = MailClient.Common.UI.TaskDialog.TaskDialogButton;

namespace MailClient.Licensing
{
    /// <summary>
    /// Holds the licence source in force and puts its restrictions to work.
    /// </summary>
    public class LicensingManager
    {
        /// <summary>
        /// Identifies this machine and user profile: 32 hex digits hashed from both names.
        /// </summary>
        public static string HwGuid { get; } = string.Concat(MD5.Create()
            .ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName))
            .Select(b => b.ToString("x2")));

        public ILicenseSource Source { get; private set; }

        /// <summary>
        /// Makes the source's licence the one in force: its account restrictions watch the
        /// accounts of the account manager from now on.
        /// </summary>
        public void Start(ILicenseSource source, AccountManager accountManager)
        {
            Source = source;
            foreach (var restriction in source.Restrictions)
            {
                switch (restriction)
                {
                    case MailRestriction mail:
                        mail.Register(accountManager);
                        break;
                    case ChatRestriction chat:
                        chat.Register(accountManager);
                        break;
                    case CalendarTasksContactsRestriction calendar:
                        calendar.Register(accountManager);
                        break;
                }
            }
        }

        /// <summary>
        /// True when a feature restriction of the licence covers the feature; with showMessage the
        /// user is told so, and may go to the purchase page.
        /// </summary>
        public bool IsFeatureRestricted(IWin32Window owner, FeatureRestriction.RestrictedFeature feature, bool showMessage)
        {
            bool restricted = Source != null && Source.Restrictions.OfType<FeatureRestriction>().Any(r => (r.AllRestrictedFeatures & feature) == feature);
            if (restricted && showMessage)
            {
                var dialog = new TaskDialog
                {
                    WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
                    MainInstruction = Licensing_base.zaltaVikTaskDialogFeatureRestrictionTitle,
                    Content = string.Format(Licensing_base.zaltaVikTaskDialogFeatureRestrictionMoreInformationWithBrandName, BrandingUtils.BrandFullName),
                    MainIcon = MessageBoxIcon.Warning,
                    Buttons = new[]
                    {
                        new TaskDialogButton(100, Licensing_base.zaltaVikBuyProLicense),
                        new TaskDialogButton(101, MailClient.Resources.UI.Forms.Close)
                    }
                };
                if (dialog.Show(owner) == 100)
                    UIUtils.OpenUrl(BrandingUtils.UpsellUrl);
            }
            return restricted;
        }
    }
}
