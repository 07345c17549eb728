using System.Drawing;
using MailClient.Common.UI.Themes;

namespace MailClient.UI.Themes
{
    /// <summary>
    /// The brand's light theme: dark text on white.
    /// </summary>
    public sealed class RalroVanLightColorTheme : IColorTheme
    {
        public static RalroVanLightColorTheme Instance { get; } = new RalroVanLightColorTheme();

        private RalroVanLightColorTheme()
        {
        }

        public Color FormBackground => Color.White;

        public Color FormForeground => Color.FromArgb(33, 33, 33);

        public Color PlaceholderText => Color.FromArgb(128, 128, 128);

        public bool IsDarkTheme => false;
    }
}
