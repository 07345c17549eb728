using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>
    /// The fonts of the program's text roles, made from a form's font.
    /// </summary>
    public static class FontManager
    {
        /// <summary>The font of the program's windows: the system's message box font.</summary>
        public static Font UIFont => System.Drawing.SystemFonts.MessageBoxFont;

        /// <summary>A caption over a dialog's content: a third larger than the font.</summary>
        public static Font GetCaptionFont(Font font)
        {
            return FontCache.CreateFont(font.FontFamily.Name, font.Size * 4 / 3, FontStyle.Regular, font.Unit);
        }
    }
}
