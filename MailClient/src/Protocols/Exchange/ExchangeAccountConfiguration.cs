/*
 * Mail account settings with a server name, for a protocol that offers mail, calendar and
 * contacts; CreateAccount makes the matching ExchangeAccount.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Exchange
{
    public class ExchangeAccountConfiguration : MailAccountConfiguration
    {
        public string Server { get; set; } = string.Empty;

        public override string ProtocolName => "Exchange";

        public override AccountType AccountType => AccountType.EMail | AccountType.Calendar | AccountType.Contacts;

        protected internal override IAccount CreateAccount(AccountManager manager) => new ExchangeAccount(manager, this);
    }
}
