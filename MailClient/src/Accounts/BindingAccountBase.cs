using System.Collections.Generic;
using System.Linq;
using MailClient.Mail;

namespace MailClient.Accounts
{
    /// <summary>
    /// An account other accounts are bound to (a calendar or contacts of the same sign-in), with
    /// the mail addresses it sends as.
    /// </summary>
    public abstract class BindingAccountBase : Account, IBindingAccount
    {
        private readonly AccountManager manager;

        protected BindingAccountBase(AccountManager manager, IAccountConfiguration configuration)
            : base(manager, configuration)
        {
            this.manager = manager;
        }

        public IEnumerable<IAccount> Accounts => manager.Accounts.OfType<IBindableAccount>().Where(a => a.BindingAccount == this).ToList();

        public abstract IEnumerable<MailAddress> MailAddresses { get; }
    }
}
