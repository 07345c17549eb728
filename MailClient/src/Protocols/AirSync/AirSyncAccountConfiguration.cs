/*
 * Settings of a server account that offers mail, calendar and contacts; CreateAccount turns them
 * into an AirSyncAccount bound to the manager, and Server starts empty rather than null.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.AirSync
{
    public class AirSyncAccountConfiguration : AccountConfiguration
    {
        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "ActiveSync";

        public override AccountType AccountType => AccountType.EMail | AccountType.Calendar | AccountType.Contacts;

        protected internal override IAccount CreateAccount(AccountManager manager) => new AirSyncAccount(manager, this);
    }
}
