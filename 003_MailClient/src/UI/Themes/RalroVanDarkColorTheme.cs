using System.Drawing;
using MailClient.Common.UI.Themes;

namespace MailClient.UI.Themes
{
    /// <summary>
    /// The brand's dark theme: white text on near black, as the dark splash screen.
    /// </summary>
    public sealed class RalroVanDarkColorTheme : IColorTheme
    {
        public static RalroVanDarkColorTheme Instance { get; } = new RalroVanDarkColorTheme();

        private RalroVanDarkColorTheme()
        {
        }

        public Color FormBackground => Color.FromArgb(19, 19, 19);

        public Color FormForeground => Color.White;

        public Color PlaceholderText => Color.FromArgb(140, 140, 140);

        public bool IsDarkTheme => true;
    }
}
