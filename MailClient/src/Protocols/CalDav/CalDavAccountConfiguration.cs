/*
 * Settings of a calendar account: the server host, notification settings, the DAV services used,
 * and the online-meeting choices that CalDavAccount reads. The parameterless constructor keeps
 * every property default, while the other fills the fields from its arguments.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.CalDav
{
    public class CalDavAccountConfiguration : AccountConfiguration
    {
        public CalDavAccountConfiguration()
        {
        }

        public CalDavAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string host,
            CredentialsModelTypes credentialsModel, NotificationSettingCollection notificationSettings)
        {
            AccountName = accountName;
            // Null credentials become an empty configuration, so CalDavAccount can read the user
            // name without a null check.
            Credentials = credentials ?? new CredentialsConfiguration();
            Enabled = enabled;
            Host = host;
            AccountCredentialsModel = credentialsModel;
            NotificationSettings = notificationSettings;
        }

        public string Host { get; set; } = string.Empty;

        public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

        /// <summary>The services the account uses: calendars, address books, or both.</summary>
        public DavOptions DavOptionsMask { get; set; } = DavOptions.CalDav | DavOptions.CardDav;
        /// <summary>The meetings the server makes, as it told when the account was set up.</summary>
        public CalDavAccount.OnlineMeetingProviderType OnlineMeetingProvider { get; set; }

        /// <summary>Events get the server's meetings.</summary>
        public bool OnlineMeetingEnabled { get; set; }

        public override string ProtocolName => "CalDAV";

        /// <summary>
        /// The account type is Calendar whatever DavOptionsMask holds.
        /// </summary>
        public override AccountType AccountType => AccountType.Calendar;

        /// <summary>
        /// Makes the CalDavAccount that casts its Configuration back to this type.
        /// </summary>
        protected internal override IAccount CreateAccount(AccountManager manager) => new CalDavAccount(manager, this);
    }
}
