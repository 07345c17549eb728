/*
 * Describes an account on a licence server, kept among the other account settings: a server name,
 * with protocol "Licensing" and no account type. The parameterless constructor leaves the
 * defaults; the other fills in the fields and replaces null credentials with an empty set.
 */
using MailClient.Accounts;

namespace MailClient.Licensing
{
    /// <summary>
    /// An account on a licence server.
    /// </summary>
    public class LicensingAccountConfiguration : AccountConfiguration
    {
        public LicensingAccountConfiguration()
        {
        }

        public LicensingAccountConfiguration(string accountName, string server, CredentialsConfiguration credentials, bool enabled)
        {
            AccountName = accountName;
            Server = server;
            Credentials = credentials ?? new CredentialsConfiguration();
            Enabled = enabled;
        }

        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "Licensing";

        public override AccountType AccountType => AccountType.None;
    }
}
