using System;
using System.Windows.Forms;

namespace MailClient.Common.UI.Themes
{
    /// <summary>
    /// Gives the colour theme that windows and controls are painted with.
    /// </summary>
    public class ThemeManager
    {
        public static ThemeManager Instance { get; } = new ThemeManager();

        private EventHandler themeChanged;
        private IColorTheme lastTheme;

        private ThemeManager()
        {
        }

        /// <summary>
        /// The theme in force changed: the system's appearance (its colours or visual style) changed
        /// between the light and dark one.
        /// </summary>
        public event EventHandler ThemeChanged
        {
            add
            {
                if (themeChanged == null)
                {
                    lastTheme = BrandingUtils.GetDefaultColorTheme();
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
                }
                themeChanged += value;
            }
            remove
            {
                themeChanged -= value;
                if (themeChanged == null)
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
            }
        }

        /// <summary>The theme in force for the control: the brand's light or dark one, as the system asks.</summary>
        public IColorTheme GetActiveTheme(Control control)
        {
            return BrandingUtils.GetDefaultColorTheme();
        }

        /// <summary>The theme in force for what asks (a control, or any other sender).</summary>
        public IColorTheme GetActiveTheme(object owner)
        {
            return BrandingUtils.GetDefaultColorTheme();
        }

        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category != Microsoft.Win32.UserPreferenceCategory.Color && e.Category != Microsoft.Win32.UserPreferenceCategory.General && e.Category != Microsoft.Win32.UserPreferenceCategory.VisualStyle)
                return;
            var theme = BrandingUtils.GetDefaultColorTheme();
            if (theme == lastTheme)
                return;
            lastTheme = theme;
            themeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
