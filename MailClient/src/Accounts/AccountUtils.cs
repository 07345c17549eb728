using MailClient.Accounts.Mail;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Mail;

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

        /// <summary>The mail account holding the message; null for a message in no mail account's folder.</summary>
        public static MailAccount GetMailAccount(this MailItem mail)
        {
            return (mail.Folder?.Account ?? (mail.AccountId == null ? null : Program.AccountManager.GetAccountById(mail.AccountId))) as MailAccount;
        }

        /// <summary>The mail account holding the event; null for an event in no mail account's folder.</summary>
        public static MailAccount GetMailAccount(this MailClient.Storage.Application.Event.EventItem item)
        {
            return item.Folder?.Account as MailAccount;
        }

        /// <summary>Takes the account online again when it is not; true when it is online after.</summary>
        /// <summary>The folder items of the type go to when given to folder (Folder.GetSubstituteFolder); null for a null folder.</summary>
        public static Folder GetSubstituteFolder(Folder folder, ItemType type)
        {
            return folder?.GetSubstituteFolder(type);
        }

        public static bool RestoreBrokenConnection(IAccount account)
        {
            if (!account.Online)
                account.Online = true;
            return account.Online;
        }

        /// <summary>The account's name as shown.</summary>
        public static string GetLocalizedAccountName(this IAccountConfiguration configuration)
        {
            return configuration.AccountName;
        }

        /// <summary>The account as T, else the account it is bound to as T; null when neither is.</summary>
        public static T GetBindingAccount<T>(this IAccount account)
            where T : class, IAccount
        {
            return account as T ?? (account as IBindableAccount)?.BindingAccount as T;
        }
    }
}
