/*
 * Limits which mail accounts may go online, judged by matching their server host against a regular
 * expression. Register subscribes to an AccountManager's OnlineChanging event and to its account
 * collection, and Unregister removes both handlers. When an account is about to go online, bound
 * sub-accounts are judged through their binding parent, and a parent that matched once is cached
 * so later checks skip the pattern. A refused change is vetoed at once, and the first refusal per
 * parent queues a warning on the UI form that can disable the offending accounts. Removing an
 * account from the collection clears it from both caches.
 */
using MailClient.Accounts;
using MailClient.Collections;
using MailClient.Interop;
using MailClient.Protocols.AI;
using MailClient.Protocols.Exchange;
using MailClient.Protocols.Imap;
using MailClient.Protocols.Pop3;
using MailClient.Protocols.Smtp;
using MailClient.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MailClient.Licensing.Restrictions
{
    public class MailRestriction : Restriction
    {
        /// <summary>
        /// When empty, a mail account is refused unless its parent was already cached by an earlier
        /// match.
        /// </summary>
        string allowedHostRegExp = string.Empty;

        /// <summary>
        /// The setter affects only later checks; parents already in allowedOnlineAccounts stay
        /// allowed.
        /// </summary>
        public string AllowedHostRegExp
        {
            get { return allowedHostRegExp; }
            set { allowedHostRegExp = value; }
        }

        /// <summary>
        /// Parent accounts that passed the host check once; they and all their bound sub-accounts
        /// pass later without matching again.
        /// </summary>
        readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();
        /// <summary>
        /// Parent accounts already warned about, so each parent is prompted once until it leaves
        /// the account collection.
        /// </summary>
        readonly List<IAccount> disallowedAccounts = new List<IAccount>();

        /// <summary>
        /// Held while the handler reads the pattern and updates both lists, so concurrent online
        /// changes make one consistent decision per parent.
        /// </summary>
        readonly object instanceLock = new object();

        public MailRestriction()
            : base()
        {
        }

        public MailRestriction(string allowedHostRegExp)
            : base()
        {
            this.allowedHostRegExp = allowedHostRegExp;
        }

        /// <summary>
        /// Null is ignored; registering the same manager twice subscribes twice, so each online
        /// change would be checked twice.
        /// </summary>
        public void Register(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                accountManager.OnlineChanging += AccountManager_OnlineChanging;
                accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
            }
        }

        public void Unregister(AccountManager accountManager)
        {
            if (accountManager != null)
            {
                accountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
                accountManager.OnlineChanging -= AccountManager_OnlineChanging;
            }
        }

        /// <summary>
        /// Acts only on transitions to online; it can set AllowChange to false but never sets it to
        /// true, leaving other handlers' vetoes intact.
        /// </summary>
        void AccountManager_OnlineChanging(object sender, StateChangeEventArgs e)
        {
            Action showError = null;
            MethodInvoker disableAccount = null;

            if (e.ToOnline)
            {
                IAccount parentAccount;
                bool allowChange;
                bool showMessageBox = false;

                lock (instanceLock)
                {
                    // A sub-account is judged through its binding account, which assumes that any
                    // account with a binding UID in its configuration implements IBindableAccount.
                    if (IsStandaloneAccount(e.Account))
                        parentAccount = e.Account;
                    else
                    {
                        IBindableAccount bindableAccount = (IBindableAccount)e.Account;
                        parentAccount = bindableAccount.BindingAccount;
                    }

                    // Accounts without the Mail flag always pass, as does any account whose parent
                    // is already cached.
                    if (e.Account.AccountType.HasFlag(AccountType.Mail) == false ||
                        (parentAccount != null && allowedOnlineAccounts.Contains(parentAccount)) == true)
                        allowChange = true;
                    else if (string.IsNullOrEmpty(allowedHostRegExp) == false)
                    {
                        // Only the IMAP, POP3, Exchange and SMTP types supply a host; for others
                        // it stays empty, and only a pattern that matches the empty string lets
                        // them through.
                        string hostName = string.Empty;

                        if (e.Account is ImapAccount)
                            hostName = ((ImapAccount)e.Account).IMAPConfiguration.Host;
                        else if (e.Account is Pop3Account)
                            hostName = ((Pop3Account)e.Account).POP3Configuration.Host;
                        else if (e.Account is ExchangeAccount)
                            hostName = ((ExchangeAccount)e.Account).ExchangeConfiguration.Server;
                        else if (e.Account is SmtpAccount)
                            hostName = ((SmtpAccount)e.Account).SMTPConfiguration.Host;

                        // Matches finds a pattern anywhere in the host unless it is anchored, so
                        // the pattern "mail" accepts a host containing "MAIL" in any case; an
                        // invalid pattern throws here.
                        Regex regEx = new Regex(allowedHostRegExp, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                        if (regEx.Matches(hostName).Count > 0)
                        {
                            // Caching the parent lets its sibling sub-accounts pass later even if
                            // their own hosts would not match.
                            allowedOnlineAccounts.Add(parentAccount);
                            allowChange = true;
                        }
                        else
                            allowChange = false;
                    }
                    else
                        allowChange = false;

                    if (allowChange == false)
                    {
                        e.AllowChange = allowChange;

                        // A null parent is never added to the warned list and never triggers the
                        // prompt.
                        if (parentAccount != null && disallowedAccounts.Contains(parentAccount) == false)
                        {
                            showMessageBox = true;
                            disallowedAccounts.Add(parentAccount);
                        }
                    }
                }

                // The prompt is queued to the UI form, so the handler returns without waiting for
                // the user while the account stays offline.
                if (showMessageBox)
                {

                    showError = () =>
                    {
                        if (MailClient.Common.UI.MessageBox.Show(
                            string.Format(Accounts_base.MailRestrictionText,
                            Application.ProductName,
                            e.Account.Configuration.AccountName),
                            Accounts_base.MailRestriction,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            // Answering Yes for a binding parent disables each of its mail-flagged
                            // sub-accounts, each change queued separately to the UI form.
                            if (parentAccount is IBindingAccount bindingAccount)
                            {
                                foreach (var subAccount in bindingAccount.Accounts)
                                {
                                    if ((subAccount.AccountType & AccountType.Mail) != 0)
                                    {
                                        Common.UI.Marshalling.InvokeForm.BeginInvoke((MethodInvoker)(() =>
                                        {
                                            subAccount.Configuration.Enabled = false;
                                            subAccount.Configuration.DisabledByRestriction = true;
                                        }));
                                    }
                                }
                            }
                            else
                            {
                                // For a standalone or unbound account, only the account that tried
                                // to go online is disabled.
                                MailClient.Common.UI.Marshalling.InvokeForm.BeginInvoke(
                                    disableAccount ??= (MethodInvoker)(
                                    () =>
                                    {
                                        e.Account.Configuration.Enabled = false;
                                        e.Account.Configuration.DisabledByRestriction = true;
                                    }));
                            }
                        }
                    };
                }
            }

            if (showError != null)
            {
                Common.UI.Marshalling.SafeBeginInvoke(Common.UI.Marshalling.InvokeForm, showError);
            }
        }

        /// <summary>
        /// An account counts as standalone unless its configuration is bindable and carries a
        /// non-null BindingConfigurationUID.
        /// </summary>
        public static bool IsStandaloneAccount(IAccount account)
        {
            return !(account.Configuration is IBindableAccountConfiguration config &&
                config.BindingConfigurationUID != null);
        }

        /// <summary>
        /// Only removals matter: clearing both lists means a re-added account is checked against
        /// the pattern and warned about again.
        /// </summary>
        void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            if (e.OldItems != null)
            {
                foreach (IAccount account in e.OldItems)
                    allowedOnlineAccounts.Remove(account);

                foreach (IAccount account in e.OldItems)
                    disallowedAccounts.Remove(account);
            }
        }
    }
}
