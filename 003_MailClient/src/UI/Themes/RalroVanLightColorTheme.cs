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

        public Color LightLine => Color.FromArgb(225, 225, 225);

        public Color ReadMailFormBackground => Color.White;

        public int RoundedCornersRadius => 6;

        public int MessageDetailAttachmentCornerRadius => 4;

        public MenuColors MenuColors { get; } = new MenuColors(Color.FromArgb(204, 204, 204));

        public DataGridColors MainFormDataGridColors { get; } = new DataGridColors(Color.FromArgb(33, 33, 33));

        public Color MainFormGridConversationCountBackground => Color.FromArgb(230, 230, 230);

        public Color MainFormGridConversationCountForeground => Color.FromArgb(68, 68, 68);

        public Color MainFormGridSnoozeFontColor => Color.FromArgb(214, 120, 0);

        public Color MessagesMultilineFirstLineColor => Color.FromArgb(33, 33, 33);

        public Color MessagesMultilineSecondLineColor => Color.FromArgb(68, 68, 68);

        public Color MessagesMultilineThirdLineColor => Color.FromArgb(128, 128, 128);

        public Color MessagesMultilineTimeColor => Color.FromArgb(100, 100, 100);

        public Color MessagesUnreadForeground => Color.FromArgb(0, 90, 180);

        public bool UseMessagesUnreadColorsByDefault => false;

        public Color MessagesUnreadMarkerColor => Color.FromArgb(0, 120, 215);

        public bool UseSystemScrollbar => true;

        public Color ScrollbarThumb => Color.FromArgb(193, 193, 193);

        public Color ScrollbarThumbHover => Color.FromArgb(168, 168, 168);
    }
}
