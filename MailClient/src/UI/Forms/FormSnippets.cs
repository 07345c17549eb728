/*
 * Edits the stored signatures or quick texts of one type. The list shows them sorted from
 * Program.Snippets, and selecting one loads its name and body into the editor. Save writes the
 * editor back and reloads. Add clears the editor so the next Save creates a new snippet, and
 * WasChanged tells the caller whether anything was saved.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MailClient.Storage.Application.Snippet;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Manages the signatures or the quick texts: lists them by name, adds new ones and edits
    /// their name and text (HTML).
    /// </summary>
    public class FormSnippets : BorderlessBaseForm
    {
        private readonly SnippetType type;
        private readonly ListBox listSnippets = new ListBox { Dock = DockStyle.Left, Width = 200 };
        private readonly TextBox textName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox textBody = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        private readonly Button buttonAdd = new Button { Text = Resources.UI.Mail.Add, AutoSize = true };
        private readonly Button buttonSave = new Button { Text = Resources.UI.Forms.Save, AutoSize = true };
        private readonly Button buttonClose = new Button { Text = Resources.UI.Mail.Close, AutoSize = true, DialogResult = DialogResult.Cancel };

        public FormSnippets(SnippetType type)
        {
            this.type = type;
            Text = type == SnippetType.Signature ? Resources.UI.Mail.Signature : Resources.UI.Mail.QuickText;
            ClientSize = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // In the right-to-left flow, Close sits rightmost, then Save, then Add.
            buttons.Controls.AddRange(new Control[] { buttonClose, buttonSave, buttonAdd });
            var editor = new Panel { Dock = DockStyle.Fill };
            editor.Controls.Add(textBody);
            editor.Controls.Add(textName);
            Controls.Add(editor);
            Controls.Add(listSnippets);
            Controls.Add(buttons);
            CancelButton = buttonClose;

            listSnippets.SelectedIndexChanged += (s, e) =>
            {
                var snippet = listSnippets.SelectedItem as Snippet;
                // A selection change overwrites whatever is in the editor, so unsaved edits are
                // lost when another entry is picked.
                textName.Text = snippet?.Name ?? string.Empty;
                textBody.Text = snippet?.Body ?? string.Empty;
            };
            buttonAdd.Click += (s, e) =>
            {
                // With no selection, save finds no snippet to change and builds a new one.
                listSnippets.SelectedItem = null;
                textName.Text = textBody.Text = string.Empty;
                textName.Focus();
            };
            buttonSave.Click += (s, e) => save();
            // Fills the list at start with nothing selected.
            reload(null);
        }

        /// <summary>Whether a snippet was added or changed.</summary>
        public bool WasChanged { get; private set; }

        /// <summary>Keeps the name and text as the selected snippet, or as a new one when none is selected.</summary>
        private void save()
        {
            // A blank or whitespace-only name saves nothing and leaves WasChanged as it was.
            if (string.IsNullOrWhiteSpace(textName.Text))
                return;

            // A selected snippet is changed in place. With no selection, a new one of this form's
            // type starts with an empty name and body.
            var snippet = listSnippets.SelectedItem as Snippet ?? new Snippet(type, string.Empty, string.Empty);
            // Only the name is trimmed; the body is kept exactly as typed.
            snippet.Name = textName.Text.Trim();
            snippet.Body = textBody.Text;
            Program.Snippets.Add(snippet);
            WasChanged = true;
            // Reloading picks up the new sort order and then reselects the saved snippet, so the
            // editor keeps showing it.
            reload(snippet);
        }

        private void reload(Snippet selected)
        {
            listSnippets.Items.Clear();
            var snippets = type == SnippetType.Signature ? Program.Snippets.SortedSignatures : Program.Snippets.SortedQuickTexts;
            listSnippets.Items.AddRange(snippets.Cast<object>().ToArray());
            if (selected != null)
                listSnippets.SelectedItem = snippets.FirstOrDefault(s => s.UniqueId == selected.UniqueId);
        }
    }
}
