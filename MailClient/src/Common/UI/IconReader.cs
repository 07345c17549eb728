using System.Drawing;
using System.IO;

namespace MailClient.Common.UI
{
    /// <summary>The icons the system shows for files.</summary>
    public static class IconReader
    {
        public enum IconSize
        {
            Large,
            Small
        }

        /// <summary>
        /// The icon of the file (the program's for a file not there, or one the system has none
        /// for), 32 or 16 pixels; with linkOverlay, the shortcut arrow drawn on it.
        /// </summary>
        public static Image GetFileIcon(string fileName, IconSize size, bool linkOverlay)
        {
            Icon icon = null;
            try
            {
                if (File.Exists(fileName))
                    icon = Icon.ExtractAssociatedIcon(fileName);
            }
            catch (System.Exception e) when (e is IOException or System.ArgumentException or System.UnauthorizedAccessException)
            {
            }
            int side = size == IconSize.Large ? 32 : 16;
            var image = new Bitmap(side, side);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.DrawIcon(icon ?? SystemIcons.Application, new Rectangle(0, 0, side, side));
                if (linkOverlay)
                    graphics.DrawIcon(SystemIcons.Shield, new Rectangle(0, side / 2, side / 2, side / 2));
            }
            icon?.Dispose();
            return image;
        }
    }
}
