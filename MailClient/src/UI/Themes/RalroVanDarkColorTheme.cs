/*
 * Supplies the dark colour set through IColorTheme as one shared instance: the constructor is
 * private, and Instance is created once when the type initialises. Plain colours are
 * expression-bodied, so each read builds a fresh Color value. The menu, grid and button colour
 * objects are get-only properties, made once with the instance and shared by every reader.
 */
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

        /// <summary>
        /// The same 19,19,19 grey is used for ReadMailFormBackground and
        /// ChatDateSeparatorBackground, so those areas match the form. Changing one without the
        /// others makes them stand apart.
        /// </summary>
        public Color FormBackground => Color.FromArgb(19, 19, 19);

        public Color FormForeground => Color.White;

        public Color PlaceholderText => Color.FromArgb(140, 140, 140);

        /// <summary>
        /// This is true, so callers that branch on IsDarkTheme take their dark path for this theme.
        /// </summary>
        public bool IsDarkTheme => true;

        /// <summary>
        /// The 60,60,60 shade is shared by LightLine, the conversation count background, the thread
        /// box border and the date separator line. This keeps lines one step above the 32,32,32
        /// panel shades.
        /// </summary>
        public Color LightLine => Color.FromArgb(60, 60, 60);

        public Color ReadMailFormBackground => Color.FromArgb(19, 19, 19);

        /// <summary>
        /// Corner radii here are 6, except the attachment radius of 4; the light theme uses the
        /// same values.
        /// </summary>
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

        /// <summary>
        /// The blue 110,180,255 recurs in Link, the unread foreground, mentions, own reactions and
        /// thread replies. The shade 80,160,255 is used for the unread marker and the focused
        /// border.
        /// </summary>
        public Color MessagesUnreadForeground => Color.FromArgb(110, 180, 255);

        public bool UseMessagesUnreadColorsByDefault => false;

        public Color MessagesUnreadMarkerColor => Color.FromArgb(80, 160, 255);

        public bool UseSystemScrollbar => true;

        public Color ScrollbarThumb => Color.FromArgb(90, 90, 90);

        /// <summary>
        /// Hover is brighter than the normal thumb (120 against 90 per channel); in the light
        /// theme, hover is darker.
        /// </summary>
        public Color ScrollbarThumbHover => Color.FromArgb(120, 120, 120);

        public Color Link => Color.FromArgb(110, 180, 255);

        public Color SidebarMaximizedBackgroundStart => Color.FromArgb(32, 32, 32);

        public Color LabelDisabled => Color.FromArgb(110, 110, 110);

        public Color TextBoxBackground => Color.FromArgb(32, 32, 32);

        public Color TextBoxForeground => Color.White;

        public Color UnfocusedInputControlBorder => Color.FromArgb(70, 70, 70);

        public Color FocusedInputControlBorder => Color.FromArgb(80, 160, 255);

        public Color HighlightColor => Color.FromArgb(120, 100, 20);

        public Color PopupBackground => Color.FromArgb(40, 40, 40);

        public Color PopupText => Color.White;

        /// <summary>
        /// Six colours in two groups of three. The second group lifts 0,120,215 to 30,145,235 here,
        /// where the light theme uses a darker 0,99,177.
        /// </summary>
        public ButtonColors HighlightedButtonColors { get; } = new ButtonColors(
            Color.FromArgb(0, 120, 215), Color.White, Color.FromArgb(0, 120, 215),
            Color.FromArgb(30, 145, 235), Color.White, Color.FromArgb(30, 145, 235));

        public Color ChatMentionBackColor => Color.FromArgb(30, 55, 85);

        public Color ChatMentionForeColor => Color.FromArgb(110, 180, 255);

        public Color ChatMentionMeBackColor => Color.FromArgb(85, 60, 20);

        public Color ChatMentionMeForeColor => Color.FromArgb(255, 190, 100);

        public Color ChatReactionBackColor => Color.FromArgb(45, 45, 45);

        public Color ChatReactionForeColor => Color.FromArgb(220, 220, 220);

        public Color ChatReactionMeBackColor => Color.FromArgb(30, 55, 85);

        public Color ChatReactionMeForeColor => Color.FromArgb(110, 180, 255);

        public Color ChatThreadBoxBackColor => Color.FromArgb(32, 32, 32);

        public Color ChatThreadBoxBorderColor => Color.FromArgb(60, 60, 60);

        public int ChatThreadBoxCornerRadius => 6;

        public Color ChatThreadReplyForeColor => Color.FromArgb(110, 180, 255);

        public Color ChatStarredMessageBackColor => Color.FromArgb(50, 45, 25);

        public Color ChatSelectedMessageBackColor => Color.FromArgb(30, 55, 85);

        public Color ChatSelectedMessageForeColor => Color.White;

        public Color ChatMessageMenuBackground => Color.FromArgb(40, 40, 40);

        public Color ChatMessageMenuForeground => Color.White;

        public Color ChatMessageMenuBorderColor => Color.FromArgb(70, 70, 70);

        public Color ChatMessageMenuItemHoverBackColor => Color.FromArgb(60, 60, 60);

        /// <summary>
        /// The tooltip is inverted against the dark menu: a near-white 230 background with 33 text.
        /// </summary>
        public Color ChatMessageMenuTooltipBackColor => Color.FromArgb(230, 230, 230);

        public Color ChatMessageMenuTooltipForeColor => Color.FromArgb(33, 33, 33);

        public int ChatMessageSendButtonCornerRadius => 6;

        public Color ChatDateSeparatorLine => Color.FromArgb(60, 60, 60);

        public Color ChatDateSeparatorBackground => Color.FromArgb(19, 19, 19);

        public Color ChatDateSeparatorForeground => Color.FromArgb(170, 170, 170);

        public Color ChatNewMessageSeparatorColor => Color.FromArgb(240, 90, 90);
    }
}
