using System.Drawing;
using MailClient.Accounts;
using MailClient.UI;

namespace MailClient.IM
{
    /// <summary>Helpers the chat views share.</summary>
    public static class Common
    {
        /// <summary>The picture of the account's own user (its initials when none is known), for the size given.</summary>
        public static MailClient.UI.Avatar GetOwnAvatar(IIMAccount account, Size size)
        {
            return AvatarHelper.GetAvatarWithFallback(null, account.UserUin, Program.AvatarManager);
        }
    }
}
