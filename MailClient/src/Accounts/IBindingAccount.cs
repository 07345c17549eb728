using System.Collections.Generic;

namespace MailClient.Accounts
{
    /// <summary>
    /// An account that other accounts are bound to.
    /// </summary>
    public interface IBindingAccount : IAccount
    {
        IEnumerable<IAccount> Accounts { get; }
    }
}
