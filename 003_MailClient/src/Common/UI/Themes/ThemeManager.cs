using System.Windows.Forms;

namespace MailClient.Common.UI.Themes
{
    /// <summary>
    /// Gives the colour theme that windows and controls are painted with.
    /// </summary>
    public class ThemeManager
    {
        public static ThemeManager Instance { get; } = new ThemeManager();

        private ThemeManager()
        {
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
    }
}
