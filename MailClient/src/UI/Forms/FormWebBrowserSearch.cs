/*
 * A small find bar for a page that does no searching itself. It holds the search text and the
 * match-case choice, and it turns its controls' events into three events of its own, always raised
 * with the form as sender. The host reads SearchText and MatchCase when SearchChanged fires, and
 * it moves between matches on NextClick and PreviousClick.
 */
using System;
using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Finding a text in a page: the text (SearchChanged as it is typed), match case, and the
    /// next and previous buttons.
    /// </summary>
    public class FormWebBrowserSearch : BorderlessBaseForm
    {
        private readonly TextBox textSearch = new TextBox { Width = 240 };
        private readonly CheckBox checkMatchCase = new CheckBox { AutoSize = true };

        public FormWebBrowserSearch()
        {
            Text = Resources.UI.Forms.Find;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);
            checkMatchCase.Text = Resources.UI.Forms.MatchCase;
            var previous = new Button { Text = Resources.UI.Forms.Previous, AutoSize = true };
            var next = new Button { Text = Resources.UI.Forms.Next, AutoSize = true };
            var close = new Button { Text = Resources.UI.Forms.Close, AutoSize = true, DialogResult = DialogResult.Cancel };
            // WrapContents false keeps all five controls on one row, and the form's AutoSize with
            // GrowAndShrink sizes the window to that row instead of a fixed size.
            var layout = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, WrapContents = false };
            layout.Controls.AddRange(new Control[] { textSearch, checkMatchCase, previous, next, close });
            Controls.Add(layout);
            // Enter anywhere in the form, the text box included, clicks next, so pressing Enter
            // again and again steps forward through matches; Escape goes to close.
            AcceptButton = next;
            CancelButton = close;
            textSearch.TextChanged += (sender, e) => SearchChanged?.Invoke(this, EventArgs.Empty);
            checkMatchCase.CheckedChanged += (sender, e) => SearchChanged?.Invoke(this, EventArgs.Empty);
            next.Click += (sender, e) => NextClick?.Invoke(this, EventArgs.Empty);
            previous.Click += (sender, e) => PreviousClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The text or match case changed.</summary>
        public event EventHandler SearchChanged;

        public event EventHandler NextClick;

        public event EventHandler PreviousClick;

        /// <summary>
        /// Setting this or MatchCase from code also raises SearchChanged when the value differs,
        /// because the change goes through the controls' own change events.
        /// </summary>
        public string SearchText
        {
            get => textSearch.Text;
            set => textSearch.Text = value;
        }

        public bool MatchCase
        {
            get => checkMatchCase.Checked;
            set => checkMatchCase.Checked = value;
        }
    }
}
