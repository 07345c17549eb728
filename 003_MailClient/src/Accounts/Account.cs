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

        /// <summary>Why the account is offline, as its connection last told; None while online.</summary>
        public OfflineReason OfflineReason { get; set; }

        public bool GetOnlineState(out OfflineReason reason)
        {
            reason = online ? OfflineReason.None : OfflineReason;
            return online;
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
