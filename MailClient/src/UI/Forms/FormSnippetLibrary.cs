/*
 * Lets the user pick a ready-made signature or quick text from the library. The list is filled
 * once, in the constructor, from .html files on disk. Selecting an entry previews its body, and
 * the caller reads SelectedSnippet after OK.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailClient.Storage.Application.Snippet;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The library of ready-made signatures or quick texts: the .html files of the library
    /// folder in the data folder (library/signatures or library/quicktexts), one per snippet
    /// named like its file; the chosen one is SelectedSnippet.
    /// </summary>
    public class FormSnippetLibrary : BorderlessBaseForm
    {
        private readonly SnippetType type;
        private readonly ListBox listSnippets = new ListBox { Dock = DockStyle.Left, Width = 200 };
        private readonly TextBox preview = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public FormSnippetLibrary(SnippetType type)
        {
            this.type = type;
            Text = type == SnippetType.Signature ? Resources.UI.Controls_base.SignatureLibrary : Resources.UI.Controls_base.QuickTextLibrary;
            ClientSize = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;

            var buttonOk = new Button { Text = MailClient.Resources.UI.HtmlEditorDialogs.OK, AutoSize = true, DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = Resources.UI.Controls_base.Cancel, AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // In a right-to-left flow the first control added sits rightmost, so Cancel ends up to
            // the right of OK.
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk });
            Controls.Add(preview);
            Controls.Add(listSnippets);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            // A signature library, for example, reads DataLocation/library/signatures. A missing
            // folder just leaves the list empty.
            string folder = Path.Combine(Program.DataLocation, "library", type == SnippetType.Signature ? "signatures" : "quicktexts");
            if (Directory.Exists(folder))
            {
                // Files are sorted by path. Each one becomes a snippet named after its file
                // without the extension, holding the file's whole text as its body.
                foreach (string file in Directory.GetFiles(folder, "*.html").OrderBy(f => f))
                    listSnippets.Items.Add(new Snippet(type, Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
            }
            // The preview shows the body as plain text, markup included. It is cleared when
            // nothing is selected.
            listSnippets.SelectedIndexChanged += (s, e) => preview.Text = SelectedSnippet?.Body ?? string.Empty;
        }

        /// <summary>The snippet chosen; null when none is.</summary>
        public Snippet SelectedSnippet => listSnippets.SelectedItem as Snippet;
    }
}
