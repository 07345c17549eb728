using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    public static class AccountUtils
    {
        /// <summary>Whether the account keeps items of any of the kinds.</summary>
        public static bool SupportsItemType(IAccount account, ItemType itemType)
        {
            var kinds = ItemType.None;
            if (account.AccountType.HasFlag(AccountType.Mail))
                kinds |= ItemType.Mail;
            if (account.AccountType.HasFlag(AccountType.Calendar))
                kinds |= ItemType.Event | ItemType.Task;
            if (account.AccountType.HasFlag(AccountType.Contacts))
                kinds |= ItemType.Contact;
            if (account.AccountType.HasFlag(AccountType.Note))
                kinds |= ItemType.Note;
            return (kinds & itemType) != 0;
        }

        /// <summary>The account's folder of that special type (FolderCache.GetSpecialFolder).</summary>
        public static Folder GetSpecialFolder(this IAccount account, SpecialFolderType type, bool create)
        {
            return account.FolderCache.GetSpecialFolder(type, create);
        }
    }
}
