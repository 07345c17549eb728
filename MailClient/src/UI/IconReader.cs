using System.Drawing;

namespace MailClient.UI
{
    /// <summary>The system's icons of files, in the two sizes the program's windows show.</summary>
    public static class IconReader
    {
        public enum IconSize
        {
            Large,
            Small
        }

        /// <summary>The icon of files named like fileName; linkOverlay marks it as a link.</summary>
        public static Image GetFileIcon(string fileName, IconSize size, bool linkOverlay)
        {
            return MailClient.Common.UI.IconReader.GetFileIcon(fileName, size == IconSize.Large ? MailClient.Common.UI.IconReader.IconSize.Large : MailClient.Common.UI.IconReader.IconSize.Small, linkOverlay);
        }
    }
}
