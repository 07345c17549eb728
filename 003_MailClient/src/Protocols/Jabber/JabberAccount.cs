using MailClient.Accounts;

namespace MailClient.Protocols.Jabber
{
    public class JabberAccount : Account
    {
        public JabberAccount(AccountManager manager, JabberAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
