using System;
using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts.OperationContexts;
using MailClient.Collections;
using MailClient.Protocols;

namespace MailClient.Accounts
{
    /// <summary>
    /// Holds the running accounts. The local account is always among them.
    /// </summary>
    public abstract class AccountManager
    {
        public BindableList<IAccount> Accounts { get; } = new BindableList<IAccount>();

        /// <summary>Every account, those bound to others among them (Accounts holds them all).</summary>
        public System.Collections.Generic.IEnumerable<IAccount> AllAccounts => Accounts;

        /// <summary>
        /// Asks the user on the accounts' behalf. Without the program's user interface (until the
        /// program gives its own) no one can be asked: every question gets the empty answer.
        /// </summary>
        public IAppInteractionController InteractionController { get; set; } = new DummyInteractionController();

        /// <summary>
        /// Raised before an account goes online or offline; a handler may refuse the change.
        /// </summary>
        public event EventHandler<StateChangeEventArgs> OnlineChanging;

        /// <summary>
        /// The local account that keeps the data of no server.
        /// </summary>
        public IMailAccount DefaultLocalAccount => Accounts.OfType<DataFileAccount>().FirstOrDefault();

        /// <summary>
        /// The account mail falls back to: the first enabled mail account other than the local
        /// one, else the local account.
        /// </summary>
        public IMailAccount FallbackMailAccount => Accounts.OfType<IMailAccount>().FirstOrDefault(a => a is not DataFileAccount && a.Configuration.Enabled) ?? DefaultLocalAccount;

        /// <summary>The accounts that keep folders of items (mail, calendar, contacts, notes).</summary>
        public IEnumerable<IAccount> AccountsWithFolders => Accounts.Where(a => (a.AccountType & (AccountType.Mail | AccountType.Calendar | AccountType.Contacts | AccountType.Note)) != 0);

        /// <summary>The archive account (IceWarp archive IMAP); null without one.</summary>
        public IAccount ArchiveAccount => Accounts.FirstOrDefault(a => a.Configuration is MailClient.Protocols.Imap.IceWarpArchiveImapAccountConfiguration);

        public IAccount GetAccountById(string id)
        {
            return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == id);
        }

        /// <summary>
        /// Makes the running account of a configuration and adds it.
        /// </summary>
        public IAccount Add(AccountConfiguration configuration)
        {
            var account = configuration.CreateAccount(this);
            Accounts.Add(account);
            Save();
            return account;
        }

        public void Remove(IAccount account)
        {
            account.Online = false;
            Accounts.Remove(account);
            Save();
        }

        /// <summary>
        /// Takes every enabled account online, as far as the OnlineChanging handlers allow.
        /// </summary>
        public void GoOnline()
        {
            foreach (var account in Accounts.ToList())
            {
                if (account.Configuration.Enabled)
                    account.Online = true;
            }
        }

        /// <summary>
        /// True when an OAuth sign-in of the configuration may open now: inside a context of
        /// contextType (such as an AuthorizationContext) opened for that configuration.
        /// </summary>
        public bool OpenOAuth(IAccountConfiguration configuration, Type contextType)
        {
            var context = OperationContext.Current;
            return context != null && contextType.IsInstanceOfType(context) && context.Configuration.ConfigurationUID == configuration.ConfigurationUID;
        }
        /// <summary>Keeps the accounts' configurations as they are now.</summary>
        public void SaveConfigurations() => Save();

        protected abstract void Save();

        internal bool RaiseOnlineChanging(IAccount account, bool toOnline)
        {
            var e = new StateChangeEventArgs(account, toOnline);
            OnlineChanging?.Invoke(this, e);
            return e.AllowChange;
        }
    }
}
