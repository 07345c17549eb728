using System.Collections.Generic;
using System.Linq;

namespace MailClient.IM
{
    /// <summary>
    /// The stickers the program offers in chats: its pictures named Sticker_* (UI/Images), each
    /// named by its picture's name, as the image: scheme serves it (InternetProtocol.ImageProtocol).
    /// </summary>
    public class StickersManager
    {
        private const string Prefix = "MailClient.UI.Images.";

        public IEnumerable<string> AllStickers => typeof(StickersManager).Assembly.GetManifestResourceNames()
            .Where(n => n.StartsWith(Prefix + "Sticker_") && n.EndsWith(".png"))
            .Select(n => n.Substring(Prefix.Length, n.Length - Prefix.Length - 4))
            .OrderBy(n => n)
            .ToList();
    }
}
