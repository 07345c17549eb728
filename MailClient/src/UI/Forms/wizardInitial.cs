/*
 * Helper types for the account wizard form. UIServiceItem represents one service (mail, calendar,
 * contact or chat) as a grid row, exposing its icon, its label and a check state. That state is
 * kept locally when the item has no accounts, or is written through to every bound account
 * configuration when it has some. LimitedSyncOption pairs a day count with its display text, and
 * the enums and tag constants name account kinds, panel modes and wizard modes.
 * bindToNewAccountConfiguration needs newAccountConfiguration to be set before it is called.
 */
using System;
using MailClient.Accounts;
using MailClient.Common.UI.Controls.ControlDataGrid;
using MailClient.UI.Controls;
using ServiceAccountType = MailClient.Accounts.AccountType;

namespace MailClient.UI.Forms
{
    public partial class wizardInitial : BorderlessBaseForm, IAccountConfigurationSource
    {
        private IAccountConfiguration newAccountConfiguration = null;

        /// <summary>
        /// Links the given configuration to the one the wizard creates by copying its
        /// ConfigurationUID. This throws NullReferenceException if newAccountConfiguration is still
        /// null.
        /// </summary>
        private void bindToNewAccountConfiguration(IBindableAccountConfiguration accountConfiguration)
        {
            accountConfiguration.BindingConfigurationUID = newAccountConfiguration.ConfigurationUID;
        }
        #region Ui item
        class UIServiceItem
        {
            readonly IBindableAccountConfiguration[] accounts;
            readonly ServiceAccountType accountType;
            readonly string displayName;
            readonly ControlDataGrid parentControl;

            /// <summary>
            /// Used only when accounts is null. It starts true, so a service without accounts is
            /// checked by default.
            /// </summary>
            bool check = true;
            public UIServiceItem(ControlDataGrid parentControl, ServiceAccountType accountType, IBindableAccountConfiguration[] accounts, string displayName)
            {
                this.parentControl = parentControl;
                this.accounts = accounts;
                this.accountType = accountType;
                this.displayName = displayName;
            }

            /// <summary>
            /// Leaves accounts null, so Checked uses the local flag and Accounts yields an empty
            /// array. The label is derived from the account type.
            /// </summary>
            public UIServiceItem(ControlDataGrid parentControl, ServiceAccountType accountType)
            {
                this.parentControl = parentControl;
                this.accountType = accountType;
                this.displayName = DesktopAccountUtils.AccountTypeToString(accountType);
            }

            public IBindableAccountConfiguration[] Accounts
            {
                get
                {
                    // Never returns null, so callers can iterate the result without a null check.
                    return accounts ?? Array.Empty<IBindableAccountConfiguration>();
                }
            }

            public Common.UI.ImageList.ImageList ServiceImage
            {
                get
                {
                    // Flags are tested in a fixed order, so a type combining Mail and Calendar
                    // gets the mail image. Null is returned when none of the four flags is set.
                    if (accountType.HasFlag(ServiceAccountType.Mail))
                    {
                        return MultiResImageResources.Mail;
                    }
                    else if (accountType.HasFlag(ServiceAccountType.Calendar))
                    {
                        return MultiResImageResources.Month;
                    }
                    else if (accountType.HasFlag(ServiceAccountType.Contact))
                    {
                        return MultiResImageResources.UserOutline;
                    }
                    else if (accountType.HasFlag(ServiceAccountType.Chat))
                    {
                        return MultiResImageResources.Chat;
                    }

                    return null;
                }
            }
            
            public string DisplayName
            {
                get
                {
                    return displayName;
                }
            }

            public ServiceAccountType AccountType
            {
                get
                {
                    return accountType;
                }
            }

            public bool Checked
            {
                get
                {
                    if (accounts == null)
                    {
                        return check;
                    }

                    // Reads only the first account. This relies on the setter keeping all accounts
                    // equal, and a non-null empty array throws IndexOutOfRangeException here.
                    return accounts[0].Enabled;
                }

                set
                {
                    if (accounts == null)
                    {
                        check = value;
                        return;
                    }

                    // Writes the same value to every account, which keeps the getter's
                    // first-account read representative of the whole set.
                    foreach (IBindableAccountConfiguration account in accounts)
                    {
                        account.Enabled = value;
                    }
                }
            }
        }

        class LimitedSyncOption
        {
            public LimitedSyncOption(int days, string text)
            {
                Days = days;
                Text = text;
            }

            public int Days { get; }
            public string Text { get; }

            /// <summary>
            /// Returning Text means any code that formats the option through ToString shows its
            /// label rather than the type name.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Inside this form the bare name AccountType refers to this nested enum, which hides the
        /// imported type. That is why the service enum is used through the ServiceAccountType
        /// alias.
        /// </summary>
        enum AccountType
        {
            InternetEmail,
            SpecificProvider,
            Autodiscover,
            CalDAV,
            Migration,
            Jabber,
            Exchange,
            OX,
            Slack,
            Teams,
            RocketChat,
            None
        }

        enum LeftPanelMode
        {
            Mail,
            Calendar,
            Contact,
            Chat,
            HideWholePanel,
            HideImage
        }

        enum JabberStatusType
        {
            Status,
            Action,
            Error
        }

        public enum WizardType
        {
            Migration,
            NewAccount,
            MigrationWithWhatsNew,
            WhatsNew,
        }

        static class ExpandablePanelItemTags
        {
            public const string Ox = "OX";

            public const string Exchange = "Exchange";

            public const string Jabber = "Jabber";

            public const string Slack = "Slack";

            public const string Teams = "Teams";

            public const string RocketChat = "RocketChat";
        }
        #endregion
    }
}
