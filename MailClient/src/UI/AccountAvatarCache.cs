using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using MailClient.Accounts;
using MailClient.Common.UI.ImageList;

namespace MailClient.UI
{
    /// <summary>
    /// The pictures of accounts: the initials of the account's name on a colour chosen by it, made
    /// once per account and size and kept as the account's image list.
    /// </summary>
    public static class AccountAvatarCache
    {
        private static readonly ConditionalWeakTable<IAccount, ImageList> lists = new ConditionalWeakTable<IAccount, ImageList>();

        /// <summary>The account's pictures made so far; null before the first.</summary>
        public static ImageList GetAccountImageList(IAccount account)
        {
            return account != null && lists.TryGetValue(account, out var list) ? list : null;
        }

        public static Image GetAccountImage(IAccount account, Size size)
        {
            string name = account?.Configuration.AccountName ?? string.Empty;
            using var avatar = AvatarHelper.GetAvatarWithFallback(null, name, null);
            var image = avatar.GetImage(size);
            if (account != null)
                lists.GetValue(account, key => new ImageList()).AddImage(avatar.GetImage(new Size(128, 128)), ImageListSize.Size128);
            return image;
        }
    }
}
