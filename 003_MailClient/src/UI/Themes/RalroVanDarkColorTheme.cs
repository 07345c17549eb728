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

        public Color LightLine => Color.FromArgb(60, 60, 60);

        public Color ReadMailFormBackground => Color.FromArgb(19, 19, 19);

        public int RoundedCornersRadius => 6;

        public int MessageDetailAttachmentCornerRadius => 4;

        public MenuColors MenuColors { get; } = new MenuColors(Color.FromArgb(70, 70, 70));

        public DataGridColors MainFormDataGridColors { get; } = new DataGridColors(Color.White);

        public Color MainFormGridConversationCountBackground => Color.FromArgb(60, 60, 60);

        public Color MainFormGridConversationCountForeground => Color.FromArgb(220, 220, 220);

        public Color MainFormGridSnoozeFontColor => Color.FromArgb(255, 160, 60);

        public Color MessagesMultilineFirstLineColor => Color.White;

        public Color MessagesMultilineSecondLineColor => Color.FromArgb(210, 210, 210);

        public Color MessagesMultilineThirdLineColor => Color.FromArgb(150, 150, 150);

        public Color MessagesMultilineTimeColor => Color.FromArgb(170, 170, 170);

        public Color MessagesUnreadForeground => Color.FromArgb(110, 180, 255);

        public bool UseMessagesUnreadColorsByDefault => false;

        public Color MessagesUnreadMarkerColor => Color.FromArgb(80, 160, 255);

        public bool UseSystemScrollbar => true;

        public Color ScrollbarThumb => Color.FromArgb(90, 90, 90);

        public Color ScrollbarThumbHover => Color.FromArgb(120, 120, 120);
    }
}
