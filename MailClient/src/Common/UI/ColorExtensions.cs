using System.Drawing;

namespace MailClient.Common.UI
{
    public static class ColorExtensions
    {
        /// <summary>True for a colour whose perceived brightness is under half.</summary>
        public static bool IsDarkColor(this Color color)
        {
            return color.R * 0.299 + color.G * 0.587 + color.B * 0.114 < 128;
        }

        /// <summary>True for a colour that lets everything under it show (alpha 0).</summary>
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }

        /// <summary>True when both colours have the same alpha, red, green and blue (named or not).</summary>
        public static bool ARGBEquals(this Color color, Color other)
        {
            return color.ToArgb() == other.ToArgb();
        }

        /// <summary>The colour as HTML writes it: #rrggbb.</summary>
        public static string ToHtml(this Color color)
        {
            return $"#{color.R:x2}{color.G:x2}{color.B:x2}";
        }
    }
}
