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
        private readonly MailClient.UI.Controls.Folders.controlFolders folders;

        public formMain()
        {
            InitializeComponent();
            Text = ThisAssembly.AssemblyTitle;
            // The left pane: the accounts with their folders. Added before the menu, so the menu
            // docks first, across the top.
            folders = new MailClient.UI.Controls.Folders.controlFolders { Dock = DockStyle.Left, Width = 260 };
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(folders);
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
