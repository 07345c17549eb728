using System.Windows.Forms;
using MailClient.Resources.UI;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The main window.
    /// </summary>
    [AppContextForm]
    public partial class formMain : Form
    {
        public formMain()
        {
            InitializeComponent();
            Text = ThisAssembly.AssemblyTitle;
            // Tools > Settings opens the settings window.
            var tools = new ToolStripMenuItem(SettingsWindow.MenuTools);
            tools.DropDownItems.Add(SettingsWindow.MenuSettings, null, (sender, e) => MailClient.Settings.UISettingsManager.ShowSettings(null));
            var menu = new MenuStrip();
            menu.Items.Add(tools);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }
    }
}
