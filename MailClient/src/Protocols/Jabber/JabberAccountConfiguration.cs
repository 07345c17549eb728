/*
 * Holds the settings of an XMPP chat account (host, port, user domain, TLS flag, starting status
 * and notification settings) and, when the account manager calls CreateAccount, builds a
 * JabberAccount bound to this same object. Callers either use the empty constructor and set
 * properties one by one, or fill them all at once with the full constructor.
 */
using MailClient.Accounts;
using MailClient.IM;

namespace MailClient.Protocols.Jabber
{
    public class JabberAccountConfiguration : AccountConfiguration, IIMAccountConfiguration
    {
        public JabberAccountConfiguration()
        {
        }

        public JabberAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string host, int port,
            string serverDomain, bool useSSL, OnlineStatus status, CredentialsModelTypes credentialsModel, NotificationSettingCollection notificationSettings)
        {
            AccountName = accountName;
            // A null credentials argument becomes an empty CredentialsConfiguration, so
            // Credentials is never null after this constructor, whereas NotificationSettings takes
            // its argument as given and can end up null.
            Credentials = credentials ?? new CredentialsConfiguration();
            Enabled = enabled;
            Host = host;
            Port = port;
            ServerDomain = serverDomain;
            UseSSL = useSSL;
            Status = status;
            AccountCredentialsModel = credentialsModel;
            NotificationSettings = notificationSettings;
        }

        public string Host { get; set; } = string.Empty;

        public int Port { get; set; }

        /// <summary>The XMPP domain of the user's address, when it is not the host's.</summary>
        public string ServerDomain { get; set; }

        public bool UseSSL { get; set; }

        /// <summary>The status the account goes online with.</summary>
        public OnlineStatus Status { get; set; }

        public string UserStatusText { get; set; }

        public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

        public override string ProtocolName => "XMPP";

        public override AccountType AccountType => AccountType.Chat;

        protected internal override IAccount CreateAccount(AccountManager manager) => new JabberAccount(manager, this);
    }
}
