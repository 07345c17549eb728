using MailClient.Storage.Application;

namespace MailClient.Accounts
{
    public static class BaseAccountUtils
    {
        /// <summary>
        /// Whether items of the type kept for the account (the local account's for none) may have
        /// HTML descriptions: the store keeps them whole, so whenever the account keeps that kind.
        /// </summary>
        public static bool AccountSupportsHtml(this IAccount account, AccountManager accountManager, ItemType itemType)
        {
            account ??= accountManager.DefaultLocalAccount;
            return account != null && AccountUtils.SupportsItemType(account, itemType);
        }
    }
}
