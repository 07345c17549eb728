using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>Helpers for choosing colours to paint with.</summary>
    public static class PaintUtils
    {
        /// <summary>
        /// The colour, or a darker or lighter one of it when it would be too hard to read on the
        /// background (their brightness less than a quarter apart).
        /// </summary>
        public static Color ChangeColorForLowContrast(Color color, Color background)
        {
            double Brightness(Color c) => (c.R * 0.299 + c.G * 0.587 + c.B * 0.114) / 255;
            double difference = Brightness(color) - Brightness(background);
            if (System.Math.Abs(difference) >= 0.25)
                return color;
            return background.IsDarkColor() ? ColorMixer.Mix(color, Color.White, 0.5f) : ColorMixer.Mix(color, Color.Black, 0.5f);
        }
    }
}
