/*
 * Stops calendar and contact accounts from going online unless their server host matches a
 * configured regular expression, and offers to disable the accounts it blocks. Register attaches
 * two handlers to an account manager. The online handler maps each account to a parent: the
 * account itself if standalone, otherwise its binding account. It then records that parent as
 * allowed or refused. An allowed parent lets all its later sub-accounts through without another
 * match, and a refused parent gets the warning only once. Deleting an account removes it from both
 * lists, so if it is added again it is checked again.
 */
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Common.UI;
using MailClient.Protocols.AirSync;
using MailClient.Protocols.CalDav;
using MailClient.Protocols.Gdata;
using MailClient.Protocols.OfflineAddressBook;
using MailClient.Resources;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MessageBox = MailClient.Common.UI.MessageBox;

namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// Implements calendar, tasks and contacts restriction feature
    /// </summary>
    public class CalendarTasksContactsRestriction : Restriction
    {
        #region Fields

        /// <summary>
        /// Starts empty. While it is empty, no calendar or contact account can be newly allowed,
        /// because the match step is skipped and the change stays refused.
        /// </summary>
        private string allowedHostRegExp = string.Empty;
        /// <summary>
        /// Parents that passed the host check. Membership lets the parent and every sub-account
        /// bound to it online without matching again.
        /// </summary>
        private readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();
        /// <summary>
        /// Parents already refused. It is used only so the warning dialog appears once per parent
        /// until that account is deleted.
        /// </summary>
        private readonly List<IAccount> disallowedAccounts = new List<IAccount>();

        #endregion

        #region Properties

        /// <summary>
        /// Holds regular expression used to detect calendar hosts, which are allowed to connect
        /// </summary>
        public string AllowedHostRegExp
        {
            get { return allowedHostRegExp; }
            set { allowedHostRegExp = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the CalendarTasksContactsRestriction class
        /// </summary>
        public CalendarTasksContactsRestriction()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Creates a new instance of the CalendarTasksContactsRestriction class
        /// </summary>
        /// <param name="allowedHostRegExp">Regular expression used to detect calendar hosts, which are allowed to connect</param>
        public CalendarTasksContactsRestriction(string allowedHostRegExp)
        {
            this.allowedHostRegExp = allowedHostRegExp;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A null manager is ignored. The same manager must later be passed to Unregister to detach
        /// both handlers.
        /// </summary>
        public void Register(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                accountManager.OnlineChanging += new EventHandler<StateChangeEventArgs>(AccountManager_OnlineChanging);
                accountManager.Accounts.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs<IAccount>>(Accounts_CollectionChanged);
            }
        }

        public void Unregister(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                // Removing with a newly created delegate works because delegates compare equal by
                // target and method.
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
                IAccount parentAccount;
                // An account counts as standalone unless its configuration names a binding
                // configuration, as IsStandaloneAccount checks.
                if (IsStandaloneAccount(e.Account))
                {
                    parentAccount = e.Account;
                }
                else
                {
                    // A bound account is expected to implement IBindableAccount. Its
                    // BindingAccount is the parent that decisions are recorded against.
                    var bindableAccount = e.Account as IBindableAccount;
                    parentAccount = bindableAccount.BindingAccount;
                }

                var allowChange = false;
                // Only accounts with the Calendar or Contact flag whose parent is not yet allowed
                // are checked. A mail-only account, or a sub-account whose parent was allowed
                // earlier, falls to the else branch and is allowed.
                if ((e.Account.AccountType.HasFlag(AccountType.Calendar) || e.Account.AccountType.HasFlag(AccountType.Contact)) && !allowedOnlineAccounts.Contains(parentAccount))
                {
                    if (!string.IsNullOrEmpty(allowedHostRegExp))
                    {
                        // The pattern is compiled on every event, ignoring case and culture. A
                        // malformed pattern throws here, inside the event.
                        var regExp = new Regex(allowedHostRegExp, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

                        // Account types other than the four below keep an empty host. They pass
                        // only if the pattern can match an empty string, for example ".*".
                        var host = string.Empty;
                        if (e.Account is CalDavAccount)
                        {
                            host = ((CalDavAccountConfiguration)((CalDavAccount)e.Account).Configuration).Host;
                        }
                        else if (e.Account is GdataCalendarAccount)
                        {
                            // These accounts expose no host, so a fixed comma-separated label is
                            // matched instead. A pattern such as "gmail" allows them.
                            host = "GData,GMail,gmail.com";
                        }
                        else if (e.Account is AirSyncAccount)
                        {
                            host = ((AirSyncAccountConfiguration)((AirSyncAccount)e.Account).Configuration).Server;
                        }
                        else if (e.Account is OabAccount)
                        {
                            host = ((OabAccountConfiguration)((OabAccount)e.Account).Configuration).Server;
                        }

                        // Matching is unanchored, so any substring match is enough. For example,
                        // the pattern "example" allows host "mail.example.org".
                        if (regExp.Matches(host).Count > 0)
                        {
                            allowedOnlineAccounts.Add(parentAccount);
                            allowChange = true;
                        }
                    }
                }
                else
                {
                    allowChange = true;
                }

                if (allowChange == false)
                {
                    // AllowChange is only ever set to false, so a decision made by another handler
                    // to refuse is never overturned here.
                    e.AllowChange = allowChange;

                    if (!disallowedAccounts.Contains(parentAccount))
                    {
                        disallowedAccounts.Add(parentAccount);
                        // The dialog is queued to the UI thread, so the refusal takes effect
                        // before the user answers.
                        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, (Action)delegate ()
                        {
                            if (MessageBox.Show(string.Format(Accounts_base.CalendarRestrictionText, Application.ProductName, e.Account.Configuration.AccountName), Accounts_base.CalendarRestriction, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                // If the parent is a binding account, all of its calendar and
                                // contact sub-accounts are disabled. Otherwise only the account
                                // that tried to go online is disabled.
                                var account = parentAccount as IBindingAccount;
                                if (account != null)
                                {
                                    foreach (var subAccount in account.Accounts)
                                    {
                                        if (subAccount.AccountType.HasFlag(AccountType.Calendar) || subAccount.AccountType.HasFlag(AccountType.Contact))
                                        {
                                            Marshalling.InvokeForm.BeginInvoke((MethodInvoker)delegate ()
                                            {
                                                // Disabling together with DisabledByRestriction
                                                // marks the account as switched off by this
                                                // restriction rather than by the user.
                                                subAccount.Configuration.Enabled = false;
                                                subAccount.Configuration.DisabledByRestriction = true;
                                            });
                                        }
                                    }
                                }
                                else
                                {
                                    Marshalling.InvokeForm.BeginInvoke((MethodInvoker)delegate ()
                                    {
                                        e.Account.Configuration.Enabled = false;
                                        e.Account.Configuration.DisabledByRestriction = true;
                                    });
                                }
                            }
                        });
                    }
                }
            }
        }

        public static bool IsStandaloneAccount(IAccount account)
        {
            // Returns false only when the configuration implements IBindableAccountConfiguration
            // and has a non-null BindingConfigurationUID. Every other account is standalone.
            if (account.Configuration is IBindableAccountConfiguration configuration && configuration.BindingConfigurationUID != null)
            {
                return false;
            }

            return true;
        }

        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            // remove allowed account from list on account delete
            if (e.OldItems != null)
            {
                // A deleted parent leaves both lists, so a re-created account gets a fresh host
                // check and a fresh warning.
                foreach (IAccount account in e.OldItems)
                {
                    allowedOnlineAccounts.Remove(account);
                }

                foreach (IAccount account in e.OldItems)
                {
                    disallowedAccounts.Remove(account);
                }
            }
        }

        #endregion
    }
}
