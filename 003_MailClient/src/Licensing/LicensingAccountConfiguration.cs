using MailClient.Accounts;

namespace MailClient.Licensing
{
    /// <summary>
    /// An account on a licence server.
    /// </summary>
    public class LicensingAccountConfiguration : AccountConfiguration
    {
        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "Licensing";

        public override AccountType AccountType => AccountType.None;
    }
}
