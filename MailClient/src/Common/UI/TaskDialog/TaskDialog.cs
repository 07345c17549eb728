using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.TaskDialog
{
    /// <summary>
    /// A dialog with a main instruction over its content, an icon, and a row of buttons.
    /// </summary>
    public class TaskDialog
    {
        /// <summary>What Show gives when the dialog is closed without a button.</summary>
        public const int Cancel = 0;

        public string WindowTitle { get; set; }

        public string MainInstruction { get; set; }

        public string Content { get; set; }

        public MessageBoxIcon MainIcon { get; set; }

        /// <summary>A picture shown in place of MainIcon's (such as the icon of a file's kind).</summary>
        public Image CustomMainIcon { get; set; }

        /// <summary>A picture, in several sizes, shown in place of MainIcon's; CustomMainIcon comes first.</summary>
        public MailClient.Common.UI.ImageList.ImageList CustomMainIconList { get; set; }

        public TaskDialogButton[] Buttons { get; set; } = new TaskDialogButton[0];

        /// <summary>The system's buttons, after Buttons; their ids are their DialogResult values.</summary>
        public TaskDialogCommonButtons CommonButtons { get; set; }

        /// <summary>The id of the button that Enter clicks; 0 for none.</summary>
        public int DefaultButton { get; set; }

        /// <summary>The text of a check box under the content; none when null.</summary>
        public string VerificationText { get; set; }

        /// <summary>Whether the check box is checked: its state at start, then as the user leaves it.</summary>
        public bool VerificationFlagChecked { get; set; }

        /// <summary>Shows the dialog over the program's top-level window (Show(owner)).</summary>
        public int Show() => Show(MailClient.UI.UIUtils.FindTopLevelForm());

        /// <summary>
        /// Shows the dialog modally over owner and returns the id of the button clicked, or Cancel
        /// when it was closed otherwise.
        /// </summary>
        public int Show(IWin32Window owner, out bool verificationFlagChecked)
        {
            int result = Show(owner);
            verificationFlagChecked = VerificationFlagChecked;
            return result;
        }

        public int Show(IWin32Window owner)
        {
            // Asked from work running off the owner's thread (under a progress window), the
            // dialog is shown on the owner's thread.
            if (owner is Control ownerControl && ownerControl.IsHandleCreated && ownerControl.InvokeRequired)
                return (int)ownerControl.Invoke((System.Func<int>)(() => Show(owner)));
            int clicked = Cancel;
            using var form = new Form
            {
                Text = WindowTitle,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(12)
            };
            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            var icon = MainIcon switch
            {
                MessageBoxIcon.Error => SystemIcons.Error,
                MessageBoxIcon.Warning => SystemIcons.Warning,
                MessageBoxIcon.Information => SystemIcons.Information,
                MessageBoxIcon.Question => SystemIcons.Question,
                _ => null
            };
            var picture = CustomMainIcon ?? CustomMainIconList?.GetSuitableImageForSize(new Size(32, 32), false) ?? icon?.ToBitmap();
            if (picture != null)
                layout.Controls.Add(new PictureBox { Image = picture, SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            var instruction = new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(3, 3, 3, 9) };
            instruction.Font = new Font(instruction.Font.FontFamily, instruction.Font.Size * 1.25f, FontStyle.Bold);
            layout.Controls.Add(instruction, 1, 0);
            layout.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(420, 0) }, 1, 1);
            if (VerificationText != null)
            {
                var verification = new CheckBox { Text = VerificationText, Checked = VerificationFlagChecked, AutoSize = true, Margin = new Padding(3, 9, 3, 0) };
                verification.CheckedChanged += (sender, e) => VerificationFlagChecked = verification.Checked;
                layout.Controls.Add(verification, 1, 2);
            }
            var buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(0, 12, 0, 0) };
            var common = new[] { (TaskDialogCommonButtons.Yes, DialogResult.Yes, Resources.TaskDialog.Yes), (TaskDialogCommonButtons.No, DialogResult.No, Resources.TaskDialog.No), (TaskDialogCommonButtons.Cancel, DialogResult.Cancel, Resources.TaskDialog.Cancel) }
                .Where(c => CommonButtons.HasFlag(c.Item1)).Select(c => new TaskDialogButton((int)c.Item2, c.Item3));
            foreach (var button in Buttons.Concat(common))
            {
                var control = new Button { Text = button.Text, AutoSize = true, DialogResult = DialogResult.OK };
                control.Click += (sender, e) => clicked = button.Id;
                buttons.Controls.Add(control);
                if (button.Id == DefaultButton)
                {
                    form.AcceptButton = control;
                    form.Shown += (sender, e) => control.Focus();
                }
            }
            layout.Controls.Add(buttons, 1, 3);
            form.Controls.Add(layout);
            form.ShowDialog(owner);
            return clicked;
        }
    }
}
