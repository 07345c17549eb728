using System.Linq;
using MailClient.Accounts;
using MailClient.Storage.Application;

namespace MailClient.UI
{
    public static partial class UIUtils
    {
        /// <summary>The folder new contacts go to: the local account's Contacts folder, else its first folder of contacts; null when there is none.</summary>
        public static Folder GetDefaultFolderContact()
        {
            return GetDefaultFolderOfLocalAccount(ItemType.Contact, SpecialFolderType.Contacts);
        }

        /// <summary>The folder new notes go to: the local account's Notes folder, else its first folder of notes; null when there is none.</summary>
        public static Folder GetDefaultFolderNote()
        {
            return GetDefaultFolderOfLocalAccount(ItemType.Note, SpecialFolderType.Notes);
        }

        /// <summary>The inbox of the account mail falls back to (AccountManager.FallbackMailAccount), else the local account's.</summary>
        public static Folder GetDefaultFolderInbox()
        {
            return Program.AccountManager.FallbackMailAccount?.GetSpecialFolder(SpecialFolderType.Inbox, false)
                ?? Program.AccountManager.DefaultLocalAccount?.GetSpecialFolder(SpecialFolderType.Inbox, false);
        }

        private static Folder GetDefaultFolderOfLocalAccount(ItemType type, SpecialFolderType special)
        {
            var local = Program.AccountManager?.DefaultLocalAccount;
            var folders = Program.DataStore?.Folders.Where(f => (f.Type & type) != 0 && f.IsPhysical && f.Account == local).ToList();
            return folders?.FirstOrDefault(f => f.SpecialType == special) ?? folders?.FirstOrDefault();
        }
    }
}
