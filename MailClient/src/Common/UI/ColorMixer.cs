using System.Drawing;

namespace MailClient.Common.UI
{
    /// <summary>Mixes colours.</summary>
    public static class ColorMixer
    {
        /// <summary>The colour the amount (0 to 1) of the way from the first colour to the second.</summary>
        public static Color Mix(Color from, Color to, float amount)
        {
            int Channel(int a, int b) => (int)System.Math.Round(a + (b - a) * amount);
            return Color.FromArgb(Channel(from.A, to.A), Channel(from.R, to.R), Channel(from.G, to.G), Channel(from.B, to.B));
        }
    }
}
