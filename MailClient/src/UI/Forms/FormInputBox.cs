/*
 * Asks for one line of text in a dialog that sizes itself to its content. The caller shows it,
 * checks for DialogResult.OK and then reads Result.
 */
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>Asks for one line of text: Result after OK.</summary>
    public class FormInputBox : BorderlessBaseForm
    {
        private readonly TextBox textResult;

        public FormInputBox(string title, string description, string defaultValue = "")
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);
            // The layout has two columns. The description and the text box each span both, and OK
            // and Cancel share the bottom row.
            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            // A maximum height of zero with a width of 360 lets the label wrap at 360 pixels and
            // grow downward.
            layout.Controls.Add(new Label { Text = description, AutoSize = true, MaximumSize = new System.Drawing.Size(360, 0) }, 0, 0);
            layout.SetColumnSpan(layout.Controls[0], 2);
            textResult = new TextBox { Text = defaultValue, Width = 360 };
            layout.Controls.Add(textResult, 0, 1);
            layout.SetColumnSpan(textResult, 2);
            var ok = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel };
            layout.Controls.Add(ok, 0, 2);
            layout.Controls.Add(cancel, 1, 2);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Surrounding spaces are trimmed. This reads the box whichever button closed the dialog.
        /// </summary>
        public string Result => textResult.Text.Trim();
    }
}
