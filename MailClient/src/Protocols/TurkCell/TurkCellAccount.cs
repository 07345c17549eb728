using MailClient.Accounts;

namespace MailClient.Protocols.TurkCell
{
    /// <summary>An account of Turkcell's service, made from its configuration.</summary>
    public class TurkCellAccount : Account
    {
        public TurkCellAccount(AccountManager manager, TurkCellAccountConfiguration configuration)
            : base(manager, configuration)
        {
        }
    }
}
