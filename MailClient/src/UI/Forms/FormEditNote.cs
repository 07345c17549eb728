/*
 * Edits a mail's note in a borderless dialog. Show opens the dialog on the item's current note and
 * writes the text back only on OK, trimmed of surrounding whitespace, so a note of spaces alone
 * becomes empty.
 */
using System.Windows.Forms;
using MailClient.Storage.Application.Mail;

namespace MailClient.UI.Forms
{
    /// <summary>Editing the note kept with a mail.</summary>
    public class FormEditNote : BorderlessBaseForm
    {
        private readonly TextBox textNote = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };

        public FormEditNote(string note)
        {
            Text = Resources.UI.Forms.EditNote;
            Size = new System.Drawing.Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            // A null note shows as an empty box.
            textNote.Text = note ?? string.Empty;
            var ok = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true };
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // With right-to-left flow, the first control added sits rightmost, so OK appears to
            // the left of Cancel.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(textNote);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Note reads and writes the box directly, without trimming.
        /// </summary>
        public string Note
        {
            get => textNote.Text;
            set => textNote.Text = value;
        }

        /// <summary>Asks for the mail's note and keeps it (an empty one removes it).</summary>
        public static void Show(IWin32Window owner, MailItem item)
        {
            using (var form = new FormEditNote(item.Notes))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                    item.Notes = form.Note.Trim();
            }
        }
    }
}
