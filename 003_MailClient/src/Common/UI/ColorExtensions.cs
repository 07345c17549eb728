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

        /// <summary>The colour as HTML writes it: #rrggbb.</summary>
        public static string ToHtml(this Color color)
        {
            return $"#{color.R:x2}{color.G:x2}{color.B:x2}";
        }
    }
}
