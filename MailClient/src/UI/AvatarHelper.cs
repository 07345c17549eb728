using System;
using System.Drawing;
using System.IO;
using System.Linq;
using MailClient.Contact;

namespace MailClient.UI
{
    public static class AvatarHelper
    {
        private static readonly Color[] colors =
        {
            Color.FromArgb(0, 120, 212), Color.FromArgb(16, 124, 16), Color.FromArgb(202, 80, 16),
            Color.FromArgb(135, 100, 184), Color.FromArgb(0, 153, 188), Color.FromArgb(194, 57, 179)
        };

        /// <summary>
        /// The contact's picture: the photo of its card, else the one kept for its address (the
        /// address given, else its first), else its initials on a colour chosen by its name (or the
        /// colour given).
        /// </summary>
        public static Avatar GetAvatarWithFallback(IContact contact, string address, AvatarManager avatarManager, Color? fallbackColor = null)
        {
            address ??= contact?.Card.Emails.FirstOrDefault();
            var picture = GetCardPhoto(contact) ?? avatarManager?.GetAvatar(address);
            string name = contact?.Caption ?? address ?? string.Empty;
            return new Avatar(picture, GetInitials(name), fallbackColor ?? colors[(int)((uint)GetStableHash(name) % colors.Length)]);
        }

        /// <summary>
        /// The picture of a chat (a group's or a channel's contact): the photo of its card, else the
        /// one kept for its chat address, else its initials.
        /// </summary>
        public static Avatar GetChatAvatar(IContact contact)
        {
            return GetAvatarWithFallback(contact, contact?.PrimaryIM?.Uin, Program.AvatarManager);
        }

        /// <summary>The first letters of the first and last words: "Ann Lee" gives "AL".</summary>
        public static string GetInitials(string name)
        {
            var words = name.Split(new[] { ' ', '.', '@', '-', '_' }, StringSplitOptions.RemoveEmptyEntries).Where(w => char.IsLetterOrDigit(w[0])).ToArray();
            if (words.Length == 0)
                return string.Empty;
            return (words.Length == 1 ? words[0].Substring(0, 1) : words[0].Substring(0, 1) + words[words.Length - 1].Substring(0, 1)).ToUpperInvariant();
        }

        private static Image GetCardPhoto(IContact contact)
        {
            string photo = contact?.Card.Properties.FirstOrDefault(p => p.Name == "PHOTO")?.RawValue;
            if (string.IsNullOrEmpty(photo))
                return null;
            // vCard 4 gives a data: URI, vCard 3 the base64 text itself.
            int comma = photo.StartsWith("data:", StringComparison.OrdinalIgnoreCase) ? photo.IndexOf(',') : -1;
            try
            {
                using var stream = new MemoryStream(Convert.FromBase64String(photo.Substring(comma + 1)));
                using var image = Image.FromStream(stream);
                return new Bitmap(image);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                return null;
            }
        }

        private static int GetStableHash(string text)
        {
            int hash = 17;
            foreach (char c in text)
                hash = unchecked(hash * 31 + c);
            return hash;
        }
    }
}
