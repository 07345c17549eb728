namespace MailClient.Accounts
{
    /// <summary>
    /// A running account. Going online is asked of the account manager first.
    /// </summary>
    public class Account : IBindableAccount
    {
        private readonly AccountManager manager;
        private bool online;

        public Account(AccountManager manager, IAccountConfiguration configuration)
        {
            this.manager = manager;
            Configuration = configuration;
            FolderCache = new MailClient.Storage.Application.FolderCache(this);
        }

        public IAccountConfiguration Configuration { get; }

        public AccountType AccountType => Configuration.AccountType;

        public IAccount BindingAccount => Configuration is IBindableAccountConfiguration { BindingConfigurationUID: not null } bindable
            ? manager.GetAccountById(bindable.BindingConfigurationUID)
            : null;

        public MailClient.Storage.Application.FolderCache FolderCache { get; }

        private OfflineReason offlineReason;

        /// <summary>Why the account is offline, as its connection last told (the manager's OfflineReasonChanged); None while online.</summary>
        public OfflineReason OfflineReason
        {
            get => offlineReason;
            set
            {
                offlineReason = value;
                manager.RaiseOfflineReasonChanged(this);
            }
        }

        /// <summary>Online once taken online and its connection (if it makes one) has not failed.</summary>
        public bool GetOnlineState(out OfflineReason reason)
        {
            reason = OfflineReason;
            return online && reason == OfflineReason.None;
        }

        public bool Online
        {
            get => online;
            set
            {
                if (online != value && manager.RaiseOnlineChanging(this, value))
                {
                    online = value;
                    OnOnlineChanged(value);
                }
            }
        }

        /// <summary>Called once the account has gone online or offline (a connecting account connects here).</summary>
        protected virtual void OnOnlineChanged(bool online)
        {
        }
    }
}
