/*
 * Shows a chat account's configuration in a property grid inside a modal window. When the window
 * closes with OK, it saves all account configurations through the account manager.
 */
using System.Windows.Forms;
using MailClient.Accounts;

namespace MailClient.UI.Forms
{
    /// <summary>The accounts' settings.</summary>
    public static class formAccounts
    {
        /// <summary>Shows the chat account's settings to be changed; they are saved when the window is closed with OK.</summary>
        public static void ShowAccountProperties(IIMAccount account)
        {
            using (var form = new Form { Text = account.IMConfiguration.ToString(), ClientSize = new System.Drawing.Size(420, 480), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                // The grid writes each change straight into account.IMConfiguration as it is made.
                // The OK result decides only whether SaveConfigurations is called.
                var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = account.IMConfiguration };
                var ok = new Button { Text = MailClient.Resources.UI.HtmlEditorDialogs.OK, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                // The grid is added before the bottom-docked OK button, so the button claims the
                // bottom edge and the grid fills the rest.
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog(UIUtils.FindTopLevelForm()) == DialogResult.OK)
                {
                    Program.AccountManager.SaveConfigurations();
                }
            }
        }
    }
}
