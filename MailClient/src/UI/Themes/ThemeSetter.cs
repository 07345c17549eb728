/*
 * Sets only BackColor and ForeColor of the given control, taken from the theme that ThemeManager
 * reports as active for it.
 */
using System.Windows.Forms;
using MailClient.Common.UI.Themes;

namespace MailClient.UI.Themes
{
    public static class ThemeSetter
    {
        /// <summary>Paints the control in the active theme's colours.</summary>
        public static void SetThemeForControl(Control control)
        {
            var theme = ThemeManager.Instance.GetActiveTheme(control);
            control.BackColor = theme.FormBackground;
            control.ForeColor = theme.FormForeground;
        }
    }
}
