/*
 * Offers the fixed list of template variables in a dialog. A pick made with OK or a double-click
 * leaves SelectedVariable set. The caller then writes that variable's token, which ToString gives
 * as %Name%.
 */
using System.Drawing;
using System.Windows.Forms;
using MailClient.Resources.UI;

namespace MailClient.UI.Forms
{
    /// <summary>The list of the variables a template or snippet can hold; the one picked is put in as its token (%Name%).</summary>
    public class FormInsertVariable : Form
    {
        /// <summary>A variable: its name, and the token that stands for it in a text.</summary>
        public class Variable
        {
            public Variable(string name, string description)
            {
                Name = name;
                Description = description;
            }

            public string Name { get; }

            public string Description { get; }

            /// <summary>The token: %Name%.</summary>
            public override string ToString() => "%" + Name + "%";
        }

        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public FormInsertVariable()
        {
            Text = HtmlEditorDialogs.InsertVariable;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 260);
            // Each row shows the description, two spaces, then the token. The To variable shows
            // its VariableTo text followed by "  %To%", because concatenating the item calls its
            // ToString.
            list.Format += (sender, e) => e.Value = ((Variable)e.ListItem).Description + "  " + e.ListItem;
            foreach (var variable in Variables)
                list.Items.Add(variable);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = HtmlEditorDialogs.Cancel, DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = HtmlEditorDialogs.OK, DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(list);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Setting DialogResult on a modal form closes it, so a double-click acts as OK on the
            // row under the cursor.
            list.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// This is one shared array. The list holds these same objects, which matters because
        /// Variable does not override Equals.
        /// </summary>
        public static Variable[] Variables { get; } =
        {
            new Variable("To", HtmlEditorDialogs.VariableTo),
            new Variable("ToName", HtmlEditorDialogs.VariableToName),
            new Variable("From", HtmlEditorDialogs.VariableFrom),
            new Variable("FromName", HtmlEditorDialogs.VariableFromName),
            new Variable("Subject", HtmlEditorDialogs.VariableSubject),
            new Variable("Date", HtmlEditorDialogs.VariableDate),
            new Variable("Time", HtmlEditorDialogs.VariableTime),
        };

        /// <summary>The variable picked; null when none is.</summary>
        public Variable SelectedVariable
        {
            get => list.SelectedItem as Variable;
            // ListBox finds the item by equality, which for Variable is reference equality. So
            // only an instance taken from Variables selects a row.
            set => list.SelectedItem = value;
        }
    }
}
