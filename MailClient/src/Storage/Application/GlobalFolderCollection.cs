using System.Collections.Generic;
using System.Linq;
using MailClient.Accounts;

namespace MailClient.Storage.Application
{
    /// <summary>
    /// The folders that show the special folders of every account together (all Drafts, all
    /// Outboxes...), one per special type, made when first asked for.
    /// </summary>
    public class GlobalFolderCollection
    {
        private readonly AccountManager accountManager;
        private readonly Dictionary<SpecialFolderType, Folder> folders = new Dictionary<SpecialFolderType, Folder>();

        public GlobalFolderCollection(AccountManager accountManager)
        {
            this.accountManager = accountManager;
        }

        public Folder this[SpecialFolderType type]
        {
            get
            {
                if (!folders.TryGetValue(type, out var folder))
                {
                    folder = new Folder(new FolderRecord { Id = "global:" + type, Type = ItemType.Mail, SpecialType = type }, null,
                        () => accountManager.Accounts.Select(a => a.FolderCache.GetSpecialFolder(type, false)).Where(f => f != null).SelectMany(f => f.MailItems).ToList());
                    folders.Add(type, folder);
                }
                return folder;
            }
        }
    }
}
