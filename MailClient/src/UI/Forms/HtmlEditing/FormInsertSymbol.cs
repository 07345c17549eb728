/*
 * Shows one button per symbol. A click stores the button's text in Symbol and sets DialogResult to
 * OK, which ends ShowDialog, so callers read Symbol only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Resources.UI;

namespace MailClient.UI.Forms.HtmlEditing
{
    /// <summary>The HTML editor's symbol picker: a button for each symbol; a click picks it and closes with OK.</summary>
    public class FormInsertSymbol : Form
    {
        private const string Symbols = "©®™€£¥¢§¶°±×÷≠≤≥≈∞µπΩ∑√½¼¾…–—‘’“”«»•†‡←↑→↓↔✓✗★♥☺";

        public FormInsertSymbol()
        {
            Text = HtmlEditorDialogs.InsertSymbol;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            // Each char of Symbols becomes one button, so every entry must be a single UTF-16
            // char.
            foreach (char symbol in Symbols)
            {
                var button = new Button { Text = symbol.ToString(), Size = new Size(32, 32), Margin = new Padding(1) };
                button.Click += (sender, e) => Pick(((Button)sender).Text);
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
            // Each button takes 32 + 2 × 1 margin = 34 pixels, and the padding takes 2 × 6 = 12. A
            // 352 × 182 area therefore holds 10 columns by 5 rows, 50 slots for the 48 symbols.
            ClientSize = new Size(12 + 10 * 34, 12 + 5 * 34);
        }

        /// <summary>The symbol picked; null until one is.</summary>
        public string Symbol { get; private set; }

        public void Pick(string symbol)
        {
            Symbol = symbol;
            DialogResult = DialogResult.OK;
        }
    }
}
