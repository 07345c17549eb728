/*
 * Decides whether chat accounts may go online, based on a set of restricted service flags and, for
 * XMPP accounts, a host regular expression. The flags are filled through string properties:
 * assigning any value sets a bit, and reading returns an empty string when the bit is set or null
 * when it is not, so XML serialization stores only restricted services. Register attaches the
 * handlers and, for user-defined settings with no flags, restricts every service. The online
 * handler decides under a lock and then shows at most one kind of warning: an XMPP host warning
 * once per instance, or a license dialog once per account. CanAddAccount lets callers refuse new
 * Slack, Teams, IceWarp chat or RocketChat accounts before they exist.
 */
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Common.UI.TaskDialog;
using MailClient.Protocols.IceWarp.Chat;
using MailClient.Protocols.Jabber;
using MailClient.Protocols.RocketChat;
using MailClient.Protocols.Slack;
using MailClient.Protocols.Teams;
using MailClient.Resources;
using MailClient.UI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// Implements chat restriction feature
    /// </summary>
    public class ChatRestriction : Restriction
    {
        #region Nested types

        /// <summary>
        /// Supported chat services
        /// </summary>
        [Flags]
        public enum Services : long
        {
            /// <summary>
            /// Each value is a separate bit, so any combination can be stored in one long. No
            /// member uses the lowest bit, 1.
            /// </summary>
            XMPP = 2L,
            Slack = 4,
            MSTeams = 8,
            IWTC = 16,
            RocketChat = 32
        }

        #endregion

        #region Fields

        /// <summary>
        /// Used only for Jabber accounts, and only while the XMPP flag is clear.
        /// </summary>
        private string allowedHostRegExp;
        /// <summary>
        /// Jabber accounts whose host matched. They are allowed on later events without matching
        /// again, and are dropped when deleted.
        /// </summary>
        private readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();

        /// <summary>
        /// Accounts already considered for the license dialog. It is not cleared on deletion, so
        /// each account instance triggers the dialog at most once.
        /// </summary>
        private HashSet<IAccount> warningAllowedShown = new HashSet<IAccount>();
        /// <summary>
        /// Shared across all accounts, so the XMPP host warning appears at most once per
        /// restriction instance.
        /// </summary>
        private bool warningXMPPShown;
        /// <summary>
        /// Serializes the online handler so that the lists, the set and the flag are read and
        /// updated together.
        /// </summary>
        private object instanceLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Get flags enum value composed of all restricted services
        /// </summary>
        [XmlIgnore]
        public Services RestrictedServices { get; private set; }

        /// <summary>
        /// Get or set flags enum value composed of all restricted services (XMPP specific)
        /// </summary>
        // We have to use this hackish combination of public properties (as just one side is publicly accessible)
        // because of limitation of serialization implementation, which doesn't support flags based enums.
        public string XMPP
        {
            get
            {
                // Returning null when the bit is clear makes the serializer omit the element,
                // which keeps the stored form limited to restricted services.
                if ((RestrictedServices & Services.XMPP) != Services.XMPP)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                // The assigned value is ignored, so any value, even null, sets the bit. No
                // property clears it.
                RestrictedServices |= Services.XMPP;
            }
        }

        /// <summary>
        /// Gets or sets flags enum value composed of all restricted services (Slack specific)
        /// </summary>
        public string Slack
        {
            get
            {
                if ((RestrictedServices & Services.Slack) != Services.Slack)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                // Same pattern as XMPP. Every setter in this group only adds its bit.
                RestrictedServices |= Services.Slack;
            }
        }

        /// <summary>
        /// Gets or sets flags enum value composed of all restricted services (MS Teams specific)
        /// </summary>
        public string MSTeams
        {
            get
            {
                if ((RestrictedServices & Services.MSTeams) != Services.MSTeams)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                RestrictedServices |= Services.MSTeams;
            }
        }

        /// <summary>
        /// Gets or sets flags enum value composed of all restricted services (IceWarp Team Chat specific)
        /// </summary>
        public string IWTC
        {
            get
            {
                if ((RestrictedServices & Services.IWTC) != Services.IWTC)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                RestrictedServices |= Services.IWTC;
            }
        }

        /// <summary>
        /// Gets or sets flags enum value composed of all restricted services (RocketChat specific)
        /// </summary>
        public string RocketChat
        {
            get
            {
                if ((RestrictedServices & Services.RocketChat) != Services.RocketChat)
                {
                    return null;
                }

                return string.Empty;
            }
            set
            {
                RestrictedServices |= Services.RocketChat;
            }
        }

        /// <summary>
        /// Holds regular expression used to detect email hosts, which are allowed to connect
        /// </summary>
        public string AllowedHostRegExp
        {
            get { return allowedHostRegExp; }
            set { allowedHostRegExp = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the ChatRestriction class
        /// </summary>
        public ChatRestriction() : this(string.Empty)
        { }

        /// <summary>
        /// Creates a new instance of the ChatRestriction class
        /// </summary>
        /// <param name="allowedHostRegExp">Regular expression used to detect email hosts, which are allowed to connect</param>
        public ChatRestriction(string allowedHostRegExp)
        {
            this.allowedHostRegExp = allowedHostRegExp;
        }

        #endregion

        #region Public methods

        public void Register(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                accountManager.OnlineChanging += new EventHandler<StateChangeEventArgs>(AccountManager_OnlineChanging);
                accountManager.Accounts.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs<IAccount>>(Accounts_CollectionChanged);
            }

            // Set default restricted services if the restrcition is defined by user and os empty
            if (source == RestrictionSource.CustomUserSettings && RestrictedServices == 0)
            {
                // Casting int.MaxValue sets bits 0 to 30, which covers every defined service. For
                // example, 0x7FFFFFFF & 32 equals 32, so RocketChat is restricted too.
                RestrictedServices = (Services)int.MaxValue;
            }
        }

        public void Unregister(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                accountManager.Accounts.CollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs<IAccount>>(Accounts_CollectionChanged);
                accountManager.OnlineChanging -= new EventHandler<StateChangeEventArgs>(AccountManager_OnlineChanging);
            }
        }

        #endregion

        #region Private methods

        private void AccountManager_OnlineChanging(object sender, StateChangeEventArgs e)
        {
            if (e.ToOnline)
            {
                lock (instanceLock)
                {
                    bool allowChange;
                    var warningXVMPShownCurrentAccount = false;
                    bool warningAllowedShownCurrentAccount = false;
                    var validHost = true;
                    var jabberAccount = e.Account as JabberAccount;

                    // An account allowed earlier passes even if a service flag was set after it
                    // was allowed.
                    if (allowedOnlineAccounts.Contains(e.Account))
                    {
                        allowChange = true;
                    }
                    else if ((e.Account is SlackAccount) && ((RestrictedServices & Services.Slack) == Services.Slack))
                    {
                        allowChange = false;
                    }
                    else if ((e.Account is TeamsAccount) && ((RestrictedServices & Services.MSTeams) == Services.MSTeams))
                    {
                        allowChange = false;
                    }
                    else if ((e.Account is IceWarpChatAccount) && ((RestrictedServices & Services.IWTC) == Services.IWTC))
                    {
                        allowChange = false;
                    }
                    else if ((e.Account is RocketChatAccount) && ((RestrictedServices & Services.RocketChat) == Services.RocketChat))
                    {
                        allowChange = false;
                    }
                    else if (jabberAccount != null)
                    {
                        if ((RestrictedServices & Services.XMPP) == Services.XMPP)
                        {
                            allowChange = false;
                        }
                        else if (!string.IsNullOrEmpty(allowedHostRegExp))
                        {
                            // Compiled on each check, ignoring case and culture. Matching is
                            // unanchored, so a substring of the host is enough.
                            var regExp = new Regex(allowedHostRegExp, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
                            if (regExp.Matches(((JabberAccountConfiguration)jabberAccount.Configuration).Host).Count > 0)
                            {
                                allowedOnlineAccounts.Add(e.Account);
                                allowChange = true;
                            }
                            else
                            {
                                // This is the only place validHost becomes false, and that selects
                                // the one-time XMPP host message.
                                validHost = false;
                                allowChange = false;
                            }
                        }
                        else
                        {
                            // With no pattern and XMPP unrestricted, any Jabber host is allowed.
                            // The allowance is not cached, so the next event goes through this
                            // branch again.
                            allowChange = true;
                        }
                    }
                    else
                    {
                        // Account types without a matching flag, and non-chat accounts, are always
                        // allowed.
                        allowChange = true;
                    }

                    if (allowChange == false)
                    {
                        e.AllowChange = allowChange;

                        // Check if the warning about Jabber restriction was shown in this AccountManagerProcess
                        if (jabberAccount != null && !validHost)
                        {
                            // True only for the first host refusal handled by this instance.
                            warningXVMPShownCurrentAccount = !warningXMPPShown;
                            if (!warningXMPPShown)
                            {
                                warningXMPPShown = true;
                            }
                        }
                        else
                        {
                            warningXVMPShownCurrentAccount = false;
                            // True the first time this account is refused. Adding an account the
                            // set already holds changes nothing.
                            warningAllowedShownCurrentAccount = !warningAllowedShown.Contains(e.Account);
                            warningAllowedShown.Add(e.Account);
                        }
                    }

                    if (warningXVMPShownCurrentAccount)
                    {
                        // The message is posted twice onto the UI thread, so it shows after the
                        // handler has returned. Answering Yes disables the account and marks it as
                        // disabled by the restriction.
                        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, (Action)delegate ()
                        {
                            Marshalling.InvokeForm.BeginInvoke((MethodInvoker)delegate ()
                            {
                                if (MessageBox.Show(string.Format(Accounts_base.ChatRestrictionText, Application.ProductName, e.Account.Configuration.AccountName), Accounts_base.ChatRestriction, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                                {
                                    e.Account.Configuration.Enabled = false;
                                    e.Account.Configuration.DisabledByRestriction = true;
                                }
                            });
                        });
                        // Returning here skips the license dialog. The lock is released on exit by
                        // the lock statement.
                        return;
                    }

                    // Only license-file restrictions show the dialog from this handler. For
                    // user-settings restrictions a refused account is recorded in
                    // warningAllowedShown, but nothing is shown.
                    if (warningAllowedShownCurrentAccount && source == RestrictionSource.LicenseFile)
                    {
                        // Only one restiction messagebox must be active at a given time and this is not guaranteed at the user interface framework level
                        ShowRestrictionTaskDialog(UIUtils.FindTopLevelForm(), e.Account.Configuration);
                    }
                }
            }
        }

        /// <summary>
        /// Always queued to the UI thread. A license-file source shows a task dialog whose buy
        /// button opens the upsell address. A user-settings source shows a plain notice naming the
        /// protocol. Any other source shows nothing.
        /// </summary>
        public void ShowRestrictionTaskDialog(IWin32Window owner, IAccountConfiguration configuration)
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, (Action)delegate
            {
                if (source == RestrictionSource.LicenseFile)
                {
                    var dialog = new TaskDialog
                    {
                        WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
                        MainInstruction = Licensing_base.zaltaVikTaskDialogChatRestrictionTitle,
                        Content = string.Format(Licensing_base.zaltaVikTaskDialogChatRestrictionMoreInformationWithBrandNameAndAccountTyp,
                            BrandingUtils.BrandFullName, (configuration.AccountName + " (" + configuration.ProtocolName + ")").Trim()),
                        MainIcon = MessageBoxIcon.Warning,
                        Buttons = new[]
                        {
                            new TaskDialogButton(100, Licensing_base.zaltaVikBuyProLicense),
                            new TaskDialogButton(101, MailClient.Resources.UI.Forms.Close)
                        }
                    };

                    // 100 is the id given to the buy button above. The close button, 101, and
                    // dismissing the dialog do nothing.
                    if (dialog.Show(owner) == 100)
                    {
                        UIUtils.OpenUrl(BrandingUtils.UpsellUrl);
                    }
                }
                else if (source == RestrictionSource.CustomUserSettings)
                {
                    MessageBox.Show(string.Format(Accounts_base.ChatRestrictionText, Application.ProductName, configuration.ProtocolName), Accounts_base.ChatRestriction, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            });
        }

        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            // remove allowed account from list on account delete
            if (e.OldItems != null)
            {
                // Only the allowed list is cleaned. warningAllowedShown keeps deleted accounts.
                foreach (IAccount account in e.OldItems)
                {
                    allowedOnlineAccounts.Remove(account);
                }
            }
        }

        /// <summary>
        /// XMPP configurations are not checked here, so this returns true for them. They are
        /// refused only when going online.
        /// </summary>
        public bool CanAddAccount(IAccountConfiguration configuration)
        {
            if (configuration is SlackAccountConfiguration && (RestrictedServices & Services.Slack) == Services.Slack)
            {
                return false;
            }
            else if (configuration is TeamsAccountConfiguration && (RestrictedServices & Services.MSTeams) == Services.MSTeams)
            {
                return false;
            }
            else if (configuration is IceWarpChatAccountConfiguration && (RestrictedServices & Services.IWTC) == Services.IWTC)
            {
                return false;
            }
            else if (configuration is RocketChatAccountConfiguration && (RestrictedServices & Services.RocketChat) == Services.RocketChat)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
