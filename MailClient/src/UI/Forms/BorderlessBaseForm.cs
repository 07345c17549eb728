using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The base of the program's dialogs: a standard form whose designer code gives the icon it
    /// shows (IconLight) between BeginInit and EndInit.
    /// </summary>
    public class BorderlessBaseForm : Form, ISupportInitialize
    {
        /// <summary>The window's icon; shown once the designer code has ended (EndInit).</summary>
        public Icon IconLight { get; set; }

        /// <summary>Nothing is applied while the designer code sets the properties.</summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (IconLight != null)
                Icon = IconLight;
        }

        /// <summary>The window takes the colours of the active theme when it loads.</summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            setTheme(MailClient.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this));
        }

        /// <summary>Gives the window the theme's colours; a window with its own colours overrides it.</summary>
        protected virtual void setTheme(MailClient.Common.UI.Themes.IColorTheme theme)
        {
        }
    }
}
