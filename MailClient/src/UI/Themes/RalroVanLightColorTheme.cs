/*
 * Supplies the light colour set through IColorTheme as a single instance, reachable only through
 * Instance because the constructor is private. It matches the dark theme member for member, so
 * every IColorTheme member needs a value in both. Colour objects such as MenuColors are built once
 * per instance; plain colours are built on each read.
 */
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

        /// <summary>
        /// The 33,33,33 shade is the main text colour, reused for text boxes, popups, the grid, the
        /// first message line and selected chat text.
        /// </summary>
        public Color FormForeground => Color.FromArgb(33, 33, 33);

        public Color PlaceholderText => Color.FromArgb(128, 128, 128);

        /// <summary>
        /// This is false, so code that branches on IsDarkTheme takes its light path.
        /// </summary>
        public bool IsDarkTheme => false;

        /// <summary>
        /// The 225,225,225 shade is shared by LightLine, the thread box border, the menu border and
        /// the date separator line.
        /// </summary>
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

        /// <summary>
        /// Message lines get lighter from 33 to 68 to 128 per channel, with the time at 100.
        /// </summary>
        public Color MessagesMultilineSecondLineColor => Color.FromArgb(68, 68, 68);

        public Color MessagesMultilineThirdLineColor => Color.FromArgb(128, 128, 128);

        public Color MessagesMultilineTimeColor => Color.FromArgb(100, 100, 100);

        public Color MessagesUnreadForeground => Color.FromArgb(0, 90, 180);

        public bool UseMessagesUnreadColorsByDefault => false;

        public Color MessagesUnreadMarkerColor => Color.FromArgb(0, 120, 215);

        public bool UseSystemScrollbar => true;

        public Color ScrollbarThumb => Color.FromArgb(193, 193, 193);

        /// <summary>
        /// Hover is darker than the normal thumb (168 against 193); in the dark theme, hover is
        /// lighter.
        /// </summary>
        public Color ScrollbarThumbHover => Color.FromArgb(168, 168, 168);

        public Color Link => Color.FromArgb(0, 102, 204);

        public Color SidebarMaximizedBackgroundStart => Color.FromArgb(243, 243, 243);

        public Color LabelDisabled => Color.FromArgb(160, 160, 160);

        public Color TextBoxBackground => Color.White;

        public Color TextBoxForeground => Color.FromArgb(33, 33, 33);

        public Color UnfocusedInputControlBorder => Color.FromArgb(204, 204, 204);

        public Color FocusedInputControlBorder => Color.FromArgb(0, 120, 215);

        public Color HighlightColor => Color.FromArgb(255, 235, 120);

        public Color PopupBackground => Color.White;

        public Color PopupText => Color.FromArgb(33, 33, 33);

        /// <summary>
        /// The second group of three darkens 0,120,215 to 0,99,177, where the dark theme lightens
        /// it instead.
        /// </summary>
        public ButtonColors HighlightedButtonColors { get; } = new ButtonColors(
            Color.FromArgb(0, 120, 215), Color.White, Color.FromArgb(0, 120, 215),
            Color.FromArgb(0, 99, 177), Color.White, Color.FromArgb(0, 99, 177));

        /// <summary>
        /// The shade 225,238,252 backs mentions, own reactions and selected messages alike.
        /// Mentions and reactions put 0,90,180 text on it.
        /// </summary>
        public Color ChatMentionBackColor => Color.FromArgb(225, 238, 252);

        public Color ChatMentionForeColor => Color.FromArgb(0, 90, 180);

        public Color ChatMentionMeBackColor => Color.FromArgb(255, 236, 200);

        public Color ChatMentionMeForeColor => Color.FromArgb(150, 80, 0);

        public Color ChatReactionBackColor => Color.FromArgb(240, 240, 240);

        public Color ChatReactionForeColor => Color.FromArgb(68, 68, 68);

        public Color ChatReactionMeBackColor => Color.FromArgb(225, 238, 252);

        public Color ChatReactionMeForeColor => Color.FromArgb(0, 90, 180);

        public Color ChatThreadBoxBackColor => Color.FromArgb(248, 248, 248);

        public Color ChatThreadBoxBorderColor => Color.FromArgb(225, 225, 225);

        public int ChatThreadBoxCornerRadius => 6;

        public Color ChatThreadReplyForeColor => Color.FromArgb(0, 102, 204);

        public Color ChatStarredMessageBackColor => Color.FromArgb(255, 249, 225);

        public Color ChatSelectedMessageBackColor => Color.FromArgb(225, 238, 252);

        public Color ChatSelectedMessageForeColor => Color.FromArgb(33, 33, 33);

        public Color ChatMessageMenuBackground => Color.White;

        public Color ChatMessageMenuForeground => Color.FromArgb(33, 33, 33);

        public Color ChatMessageMenuBorderColor => Color.FromArgb(225, 225, 225);

        public Color ChatMessageMenuItemHoverBackColor => Color.FromArgb(235, 235, 235);

        /// <summary>
        /// The tooltip is inverted here: a dark 50,50,50 background with white text over the white
        /// menu.
        /// </summary>
        public Color ChatMessageMenuTooltipBackColor => Color.FromArgb(50, 50, 50);

        public Color ChatMessageMenuTooltipForeColor => Color.White;

        public int ChatMessageSendButtonCornerRadius => 6;

        public Color ChatDateSeparatorLine => Color.FromArgb(225, 225, 225);

        public Color ChatDateSeparatorBackground => Color.White;

        public Color ChatDateSeparatorForeground => Color.FromArgb(100, 100, 100);

        /// <summary>
        /// This red is slightly darker than the dark theme's 240,90,90.
        /// </summary>
        public Color ChatNewMessageSeparatorColor => Color.FromArgb(220, 60, 60);
    }
}
