using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>
    /// The fonts of the program's text roles, made from a form's font.
    /// </summary>
    public static class FontManager
    {
        /// <summary>A caption over a dialog's content: a third larger than the font.</summary>
        public static Font GetCaptionFont(Font font)
        {
            return FontCache.CreateFont(font.FontFamily.Name, font.Size * 4 / 3, FontStyle.Regular, font.Unit);
        }
    }
}
