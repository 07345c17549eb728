using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// An account's folders: those the store keeps for it, its root folder and the folder of all
    /// its messages.
    /// </summary>
    public class FolderCache
    {
        private readonly IAccount account;

        public FolderCache(IAccount account)
        {
            this.account = account;
            AccountFolder = new Folder(new FolderRecord { Id = "account:" + account.Configuration.ConfigurationUID, Type = FolderType.Root }, account, null);
            AllItemFolder = new Folder(new FolderRecord { Id = "all:" + account.Configuration.ConfigurationUID, Type = FolderType.All }, account, () => Folders.SelectMany(f => f.MailItems));
        }

        /// <summary>The store the account's folders are kept in; null before the store is read.</summary>
        public DataStore Store { get; internal set; }

        /// <summary>The account's folders in the store.</summary>
        public IEnumerable<Folder> Folders => Store?.Folders.Where(f => f.Account == account).ToList() ?? Enumerable.Empty<Folder>();

        /// <summary>The account's own folder, the root of its folders.</summary>
        public Folder AccountFolder { get; }

        /// <summary>Shows the messages of all the account's folders.</summary>
        public Folder AllItemFolder { get; }

        /// <summary>The account's folder of that special type; made (as a mail folder at the top) when missing and create is set, else null.</summary>
        public Folder GetSpecialFolder(SpecialFolderType type, bool create = false)
        {
            var folder = Folders.FirstOrDefault(f => f.SpecialType == type);
            if (folder == null && create && Store != null)
                Store.Add(folder = new Folder(account, type.ToString(), ItemType.Mail) { SpecialType = type });
            return folder;
        }
    }
}
