/*
 * Server account that is also a mail account: both configuration views cast the base
 * Configuration, which the constructor guarantees is an ExchangeAccountConfiguration.
 */
using MailClient.Accounts;
using MailClient.Accounts.Mail;

namespace MailClient.Protocols.Exchange
{
    public class ExchangeAccount : Account, IMailAccount
    {
        public ExchangeAccount(AccountManager manager, ExchangeAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }

        public ExchangeAccountConfiguration ExchangeConfiguration => (ExchangeAccountConfiguration)Configuration;

        public MailAccountConfiguration MailConfiguration => ExchangeConfiguration;
    }
}
