using System.Collections.Concurrent;
using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>
    /// Fonts made once per family, size, style and unit and kept for the program's life, so that
    /// controls can share them without disposing them.
    /// </summary>
    public static class FontCache
    {
        private static readonly ConcurrentDictionary<(string, float, FontStyle, GraphicsUnit), Font> fonts = new();

        public static Font CreateFont(string familyName, float size, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Point)
        {
            return fonts.GetOrAdd((familyName, size, style, unit), key => new Font(key.Item1, key.Item2, key.Item3, key.Item4));
        }

        /// <summary>The family's regular font of the size in points.</summary>
        public static Font CreateFont(FontFamily family, float size)
        {
            return CreateFont(family.Name, size);
        }

        /// <summary>The font in another style.</summary>
        public static Font CreateFont(Font font, FontStyle style)
        {
            return CreateFont(font.FontFamily.Name, font.Size, style, font.Unit);
        }

        /// <summary>The font in its family's semibold face where there is one, else bold.</summary>
        public static Font TryCreateSemiboldFont(Font font)
        {
            string semibold = font.FontFamily.Name + " Semibold";
            using (var installed = new System.Drawing.Text.InstalledFontCollection())
                foreach (var family in installed.Families)
                    if (family.Name == semibold)
                        return CreateFont(semibold, font.Size, font.Style, font.Unit);
            return CreateFont(font, font.Style | FontStyle.Bold);
        }
    }
}
