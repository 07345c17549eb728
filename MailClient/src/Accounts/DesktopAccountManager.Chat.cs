using System.Collections.Generic;
using System.Linq;

namespace MailClient.Accounts
{
    public sealed partial class DesktopAccountManager
    {
        /// <summary>The chat accounts of this program (their conversations are kept in its data folder).</summary>
        public IEnumerable<IIMAccount> LocalIMAccounts => Accounts.OfType<IIMAccount>();
    }
}
