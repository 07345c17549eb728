using System.Collections.Generic;
using System.Linq;
using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    /// <summary>An account's folders of a type: a chat account's own (its chat contacts), else those the local store keeps for it.</summary>
    public static class AccountHomeSetExtensions
    {
        public static IEnumerable<Folder> GetHomeSet(this IAccount account, ItemType type)
        {
            if (account is IIMAccount chatAccount)
                return chatAccount.GetHomeSet(type);
            return Program.DataStore?.Folders.Where(f => f.Account == account && f.Type == type).ToList() ?? Enumerable.Empty<Folder>();
        }
    }
}
