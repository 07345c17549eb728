/*
 * Shared base of account configurations: it stores the name, flags and credentials that are saved,
 * while the protocol name and account type come from each subclass and are left out of JSON.
 * CreateAccount builds the running account, a plain Account unless a subclass overrides it.
 */
using System;
using System.Text.Json.Serialization;

namespace MailClient.Accounts
{
    /// <summary>
    /// What every account configuration keeps. Each kind makes its own running account.
    /// </summary>
    public abstract class AccountConfiguration : IBindableAccountConfiguration
    {
        /// <summary>
        /// Each new instance gets a fresh GUID; deserializing then overwrites it with the saved
        /// value.
        /// </summary>
        public string ConfigurationUID { get; set; } = Guid.NewGuid().ToString();

        public string AccountName { get; set; } = string.Empty;

        [JsonIgnore]
        public abstract string ProtocolName { get; }

        [JsonIgnore]
        public abstract AccountType AccountType { get; }

        public bool Enabled { get; set; } = true;

        public bool DisabledByRestriction { get; set; }

        public CredentialsConfiguration Credentials { get; set; } = new CredentialsConfiguration();

        public string BindingConfigurationUID { get; set; }

        public bool EnableLog { get; set; }
        public CredentialsModelTypes AccountCredentialsModel { get; set; }

        protected internal virtual IAccount CreateAccount(AccountManager manager) => new Account(manager, this);
    }
}
