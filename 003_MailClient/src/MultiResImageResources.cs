using System.Drawing;
using MailClient.Common.UI.ImageList;

namespace MailClient
{
    /// <summary>
    /// The program's icons, each at 16 and 32 pixels. Blank placeholders for now.
    /// </summary>
    internal static class MultiResImageResources
    {
        private static ImageList Placeholder() => new ImageList(new Bitmap(16, 16), new Bitmap(32, 32));

        private static ImageList mail, month, userOutline, chat;

        public static ImageList Mail => mail ??= Placeholder();

        public static ImageList Month => month ??= Placeholder();

        public static ImageList UserOutline => userOutline ??= Placeholder();

        public static ImageList Chat => chat ??= Placeholder();
    }
}
