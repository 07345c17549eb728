using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MailClient.Contact
{
    /// <summary>
    /// Pictures of people by e-mail address, kept in the data folder's Avatars folder as
    /// &lt;address&gt;.png (the address in lower case).
    /// </summary>
    public class AvatarManager
    {
        private readonly string folder;

        public AvatarManager(string dataLocation)
        {
            folder = Path.Combine(dataLocation, "Avatars");
        }

        /// <summary>The picture kept for the address; null without one.</summary>
        public Image GetAvatar(string address)
        {
            if (string.IsNullOrEmpty(address) || address.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return null;
            string file = Path.Combine(folder, address.ToLowerInvariant() + ".png");
            if (!File.Exists(file))
                return null;
            using var image = Image.FromFile(file);
            return new Bitmap(image);
        }
    }
}
