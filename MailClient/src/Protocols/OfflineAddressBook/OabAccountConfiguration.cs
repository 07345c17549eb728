/*
 * Settings of an Offline Address Book contacts account, with a server string that starts empty,
 * and a factory that builds an OabAccount bound to itself.
 */
using MailClient.Accounts;

namespace MailClient.Protocols.OfflineAddressBook
{
    public class OabAccountConfiguration : AccountConfiguration
    {
        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "Offline Address Book";

        public override AccountType AccountType => AccountType.Contacts;

        protected internal override IAccount CreateAccount(AccountManager manager) => new OabAccount(manager, this);
    }
}
