/*
 * Gives the reading pane's page its colours as CSS colour strings through one shared instance,
 * since the constructor is private. Nothing is stored; every property reads the active theme anew,
 * so a theme change shows on the next read. Most values are theme colours as they are, a few are
 * fixed per light or dark theme, and some are two theme colours blended through ColorMixer.
 */
using System.Drawing;

namespace MailClient.Common.UI.Themes
{
    /// <summary>
    /// The colours of the reading pane's page, as CSS writes them (#rrggbb), from the theme in
    /// force when asked.
    /// </summary>
    public class ColorCache
    {
        public static ColorCache Shared { get; } = new ColorCache();

        private ColorCache()
        {
        }

        /// <summary>
        /// Asked again on each property read rather than kept.
        /// </summary>
        private static IColorTheme Theme => ThemeManager.Instance.GetActiveTheme((object)null);

        /// <summary>
        /// Blends two theme colours with ColorMixer at the given amount and formats the result for
        /// CSS.
        /// </summary>
        private static string Mix(Color from, Color to, float amount) => ColorMixer.Mix(from, to, amount).ToHtml();

        /// <summary>Whether the page is light text on a dark background.</summary>
        public bool Inverted => Theme.IsDarkTheme;

        public string MessagePanelBackground => Theme.ReadMailFormBackground.ToHtml();

        public string MailHeaderBackground => Theme.FormBackground.ToHtml();

        public string MailHeaderForeground => Theme.FormForeground.ToHtml();

        /// <summary>
        /// The link colour isn't taken from the theme: it is rgb(110,180,255) on a dark theme and
        /// rgb(0,102,204) on a light one.
        /// </summary>
        public string MailHeaderLink => (Theme.IsDarkTheme ? Color.FromArgb(110, 180, 255) : Color.FromArgb(0, 102, 204)).ToHtml();

        public string LightLine => Theme.LightLine.ToHtml();

        public string MailHeaderConversationLine => Theme.LightLine.ToHtml();

        public string MailHeaderConversationCountBackground => Theme.MainFormGridConversationCountBackground.ToHtml();

        public string MailHeaderConversationCountForeground => Theme.MainFormGridConversationCountForeground.ToHtml();

        /// <summary>
        /// The hover badge is the count badge background blended with the form foreground at 0.15.
        /// </summary>
        public string MailHeaderConversationCountBackgroundHover => Mix(Theme.MainFormGridConversationCountBackground, Theme.FormForeground, 0.15f);

        public string MailHeaderConversationCountForegroundHover => Theme.FormForeground.ToHtml();

        public string MessageDetailAttachmentBackground => Theme.FormBackground.ToHtml();

        public string MessageDetailAttachmentBorder => Theme.LightLine.ToHtml();

        public string MessageDetailAttachmentText => Theme.FormForeground.ToHtml();

        /// <summary>
        /// A selected attachment is the form background blended with the unread marker colour at
        /// 0.2, and its border is that marker colour in full.
        /// </summary>
        public string MessageDetailAttachmentSelectedBackground => Mix(Theme.FormBackground, Theme.MessagesUnreadMarkerColor, 0.2f);

        public string MessageDetailAttachmentSelectedBorder => Theme.MessagesUnreadMarkerColor.ToHtml();

        public string MessageDetailAttachmentSelectedText => Theme.FormForeground.ToHtml();

        /// <summary>
        /// Popups are the form background blended with the foreground at 0.05, set slightly apart
        /// from the page.
        /// </summary>
        public string PopupBackground => Mix(Theme.FormBackground, Theme.FormForeground, 0.05f);

        public string PopupForeground => Theme.FormForeground.ToHtml();
    }
}
