/*
 * A modal dialog for editing a block of text in a multiline box. Edit is the one-call entry point:
 * it creates, shows and disposes the form, and returns the edited text only on OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.UI.Forms.HtmlEditing
{
    /// <summary>The HTML editor's window for a longer text or HTML: a text box, OK and Cancel.</summary>
    public class FormEditHtml : Form
    {
        private readonly TextBox textBox;

        public FormEditHtml(string caption, string text)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 380);
            // A null text is shown as empty. AcceptsReturn and AcceptsTab keep Enter and Tab
            // inside the box as line breaks and tabs.
            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = text ?? string.Empty, AcceptsReturn = true, AcceptsTab = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = Resources.UI.HtmlEditorDialogs.Cancel, DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.UI.HtmlEditorDialogs.OK, DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The text box is added before the bottom-docked button row, so the row claims the
            // bottom edge first and the box fills the space left.
            Controls.Add(textBox);
            Controls.Add(buttons);
            // There is no accept button, so Enter never closes the dialog; only the OK button
            // gives DialogResult.OK.
            AcceptButton = null;
            CancelButton = cancel;
        }

        /// <summary>The text as edited.</summary>
        public string Value
        {
            get => textBox.Text;
            set => textBox.Text = value;
        }

        /// <summary>Shows the text for editing; the edited text, or null when cancelled.</summary>
        public static string Edit(IWin32Window owner, string caption, string text)
        {
            using (var form = new FormEditHtml(caption, text))
                return form.ShowDialog(owner) == DialogResult.OK ? form.Value : null;
        }
    }
}
