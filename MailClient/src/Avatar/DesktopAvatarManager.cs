using System.Drawing;
using MailClient.Contact;
using MailClient.Storage.Application.Contact;
using MailClient.UI;

namespace MailClient.Avatar
{
    /// <summary>
    /// The pictures of the people the windows show: a contact's photo, else the picture kept for
    /// the address, else initials on a colour.
    /// </summary>
    public class DesktopAvatarManager
    {
        private readonly AvatarManager avatarManager;

        public DesktopAvatarManager(AvatarManager avatarManager)
        {
            this.avatarManager = avatarManager;
        }

        /// <summary>A new picture of the size for the contact (null for none) or the address, for the caller to dispose.</summary>
        public Image GetAvatarImage(ContactItem contact, string address, Size size)
        {
            using (var avatar = AvatarHelper.GetAvatarWithFallback(contact, address, avatarManager))
                return avatar.GetImage(size);
        }
    }
}
