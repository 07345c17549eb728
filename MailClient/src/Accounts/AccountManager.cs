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
        public AccountManager()
        {
            GlobalFolders = new MailClient.Storage.Application.GlobalFolderCollection(this);
        }

        public BindableList<IAccount> Accounts { get; } = new BindableList<IAccount>();

        /// <summary>The folders showing every account's special folders of a type together.</summary>
        public MailClient.Storage.Application.GlobalFolderCollection GlobalFolders { get; }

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

        /// <summary>An account's connection told why it is offline (a failure), or that it is online (None); raised on the connection's thread.</summary>
        public event EventHandler<IAccount> OfflineReasonChanged;

        /// <summary>
        /// The local account that keeps the data of no server.
        /// </summary>
        public MailClient.Accounts.Mail.MailAccount DefaultLocalAccount => Accounts.OfType<DataFileAccount>().FirstOrDefault();

        /// <summary>
        /// The account mail falls back to: the first enabled mail account other than the local
        /// one, else the local account.
        /// </summary>
        public IMailAccount FallbackMailAccount => Accounts.OfType<IMailAccount>().FirstOrDefault(a => a is not DataFileAccount && a.Configuration.Enabled) ?? DefaultLocalAccount;

        /// <summary>The accounts that keep folders of items (mail, calendar, contacts, notes).</summary>
        public IEnumerable<IAccount> AccountsWithFolders => Accounts.Where(a => (a.AccountType & (AccountType.Mail | AccountType.Calendar | AccountType.Contacts | AccountType.Note)) != 0);

        /// <summary>The archive account (IceWarp archive IMAP); null without one.</summary>
        public IAccount ArchiveAccount => Accounts.FirstOrDefault(a => a.Configuration is MailClient.Protocols.Imap.IceWarpArchiveImapAccountConfiguration);

        /// <summary>
        /// The contacts whose mail shows its blocked content (the sender whitelist): an internal
        /// contacts folder of the store that belongs to no account (so no account's folders show
        /// it), made when first asked for.
        /// </summary>
        public MailClient.Storage.Application.Folder UnsafeContentWhitelistFolder
        {
            get
            {
                var store = DefaultLocalAccount?.FolderCache.Store;
                var folder = store?.Folders.FirstOrDefault(f => f.SpecialType == MailClient.Storage.Application.SpecialFolderType.UnsafeContentWhitelist);
                if (folder == null && store != null)
                {
                    folder = new MailClient.Storage.Application.Folder(null, "Unsafe content whitelist", MailClient.Storage.Application.ItemType.Contact) { SpecialType = MailClient.Storage.Application.SpecialFolderType.UnsafeContentWhitelist };
                    folder.dataObject.Flags |= MailClient.Storage.Application.Folder.FolderFlags.Internal;
                    store.Add(folder);
                }
                return folder;
            }
        }

        /// <summary>
        /// The contacts of the accounts' contact folders (not the program's own) with the address;
        /// with anyName whatever their name, else only those named displayName too.
        /// </summary>
        public IEnumerable<MailClient.Storage.Application.Contact.ContactItem> FindContactByEmailAndDisplayName(string email, string displayName, bool anyName)
        {
            return Accounts.SelectMany(a => a.FolderCache.Folders)
                .Where(f => (f.Type & MailClient.Storage.Application.ItemType.Contact) != 0 && (f.dataObject.Flags & MailClient.Storage.Application.Folder.FolderFlags.Internal) == 0)
                .SelectMany(f => f.ContactItems)
                .Where(c => c.Card.Emails.Any(e => string.Equals(e, email, StringComparison.OrdinalIgnoreCase))
                    && (anyName || string.Equals(c.Card.FormattedName ?? string.Empty, displayName ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)))
                .ToList();
        }

        public IAccount GetAccountById(string id)
        {
            return Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == id);
        }

        /// <summary>
        /// Asked before an account is added (the licence's account count and chat services); an
        /// account it refuses is not added.
        /// </summary>
        public Func<IAccountConfiguration, bool> CanAdd { get; set; }

        /// <summary>
        /// Makes the running account of a configuration and adds it; null when CanAdd refuses it.
        /// </summary>
        public IAccount Add(AccountConfiguration configuration)
        {
            if (CanAdd != null && !CanAdd(configuration))
                return null;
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

        internal void RaiseOfflineReasonChanged(IAccount account) => OfflineReasonChanged?.Invoke(this, account);

        internal bool RaiseOnlineChanging(IAccount account, bool toOnline)
        {
            var e = new StateChangeEventArgs(account, toOnline);
            OnlineChanging?.Invoke(this, e);
            return e.AllowChange;
        }
    }
}
