/*
 * Shows a modal dialog for a new profile's name and data folder and registers them with
 * ProfileManager.Instance. The OK button has no DialogResult of its own, so clicking it (or
 * pressing Enter, as AcceptButton) runs AddProfile. AddProfile leaves the dialog open when the
 * input is refused. Only after a successful add does it set AddedProfile and then DialogResult.OK,
 * which closes the dialog. Cancel or Escape closes with DialogResult.Cancel without running
 * AddProfile.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Accounts;
using MailClient.Resources.UI;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Adds a startup profile: its name and its data folder (made when missing). The profile added
    /// is AddedProfile; none when cancelled.
    /// </summary>
    internal class wizardAddProfile : BorderlessBaseForm
    {
        private readonly TextBox textName = new TextBox { Width = 300 };
        private readonly TextBox textFolder = new TextBox { Width = 300 };

        public wizardAddProfile()
        {
            Text = SettingsWindow.AddProfile;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);
            // There are three columns: label, text box and, in the folder row, the browse button.
            // The button row spans all three columns.
            var layout = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = SettingsWindow.ProfileName, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(textName, 1, 0);
            layout.Controls.Add(new Label { Text = SettingsWindow.ProfileFolder, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(textFolder, 1, 1);
            var browse = new Button { Text = SettingsWindow.Browse, AutoSize = true };
            browse.Click += (sender, e) =>
            {
                // The picker starts at whatever is already typed. The text changes only when the
                // user confirms, and the using declaration disposes the picker when the handler
                // returns.
                using var dialog = new FolderBrowserDialog { SelectedPath = textFolder.Text };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textFolder.Text = dialog.SelectedPath;
            };
            layout.Controls.Add(browse, 2, 1);
            var ok = new Button { Text = Resources.UI.Forms.Ok };
            ok.Click += (sender, e) => AddProfile();
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel };
            // Right-to-left flow puts the first control added, Cancel, at the far right, with OK
            // to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons, 0, 2);
            layout.SetColumnSpan(buttons, 3);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ProfileManager.StartupProfile AddedProfile { get; private set; }

        private void AddProfile()
        {
            // Both entries are trimmed, so an entry of only spaces counts as empty.
            string name = textName.Text.Trim(), folder = textFolder.Text.Trim();
            if (name.Length == 0 || folder.Length == 0)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.ProfileNameAndPathRequired, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The comparison is ordinal and case-insensitive: with a profile "Work" already
            // present, "work" or "WORK" is refused.
            if (ProfileManager.Instance.Profiles.Any(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.ProfileNameExists, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // GetFullPath resolves a relative entry against the current working directory.
            // CreateDirectory also makes missing parent folders and does nothing when the folder
            // exists; an exception it throws is not caught here.
            Directory.CreateDirectory(Path.GetFullPath(folder));
            AddedProfile = ProfileManager.Instance.Add(name, Path.GetFullPath(folder));
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
