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
        /// accounts of the account manager from now on, and are asked before one is added.
        /// </summary>
        public void Start(ILicenseSource source, AccountManager accountManager)
        {
            Source = source;
            accountManager.CanAdd = configuration => CanAddAccount(accountManager, configuration);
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
                ShowRestrictionDialog(owner, Licensing_base.zaltaVikTaskDialogFeatureRestrictionTitle,
                    string.Format(Licensing_base.zaltaVikTaskDialogFeatureRestrictionMoreInformationWithBrandName, BrandingUtils.BrandFullName));
            return restricted;
        }

        /// <summary>
        /// True when the licence lets the account be added: the chat restriction takes its service,
        /// and an account the user adds stays within the account count. Counted are the accounts
        /// that keep folders (mail, calendar, contacts, notes) other than the program's local
        /// account and those bound to another (made with it); a licensing account keeps none, and
        /// chat accounts are the chat restriction's. A refused account is told with the
        /// restriction dialog.
        /// </summary>
        private bool CanAddAccount(AccountManager accountManager, IAccountConfiguration configuration)
        {
            var chat = Source.Restrictions.OfType<ChatRestriction>().FirstOrDefault(r => !r.CanAddAccount(configuration));
            chat?.ShowRestrictionTaskDialog(UIUtils.FindTopLevelForm(), configuration);
            static bool Counts(IAccountConfiguration c) => (c.AccountType & (AccountType.Mail | AccountType.Calendar | AccountType.Contacts | AccountType.Note)) != 0
                && c is not (DataFileAccountConfiguration or IBindableAccountConfiguration { BindingConfigurationUID: not null });
            var count = Source.Restrictions.OfType<AccountCountRestriction>()
                .FirstOrDefault(r => Counts(configuration) && accountManager.Accounts.Count(a => Counts(a.Configuration)) >= r.MaxAccounts);
            if (count != null)
                ShowRestrictionDialog(UIUtils.FindTopLevelForm(), Licensing_base.zaltaVikTaskDialogAccountCountRestrictionTitle,
                    string.Format(Licensing_base.zaltaVikTaskDialogAccountCountRestrictionMoreInformationWithBrandNameAndCount, BrandingUtils.BrandFullName, count.MaxAccounts));
            return chat == null && count == null;
        }

        /// <summary>
        /// Tells the user what the licence restricts; the user may go to the purchase page.
        /// </summary>
        private static void ShowRestrictionDialog(IWin32Window owner, string instruction, string content)
        {
            var dialog = new TaskDialog
            {
                WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
                MainInstruction = instruction,
                Content = content,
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
    }
}
