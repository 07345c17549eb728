/*
 * Runs a font button whose drop-down menu is rebuilt each time it opens: a font list from the
 * installed families and a fixed list of sizes, with each entry ticked when it matches the shown
 * value. Picking an entry or confirming a colour dialog goes through the Select methods, which set
 * the property and then raise its event. Assigning the properties directly raises nothing, so a
 * host can mirror the editor's selection without having it echoed back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Resources.UI;

namespace MailClient.UI.Controls.ToolStripButtons
{
    /// <summary>
    /// The editor's font button: its menu picks the font, the size, the text colour and the
    /// highlight colour. The properties show the selection's; only a pick raises the events.
    /// </summary>
    public class ControlToolStripButtonFontSelector : ControlToolStripButton
    {
        /// <summary>
        /// These are the only sizes offered, so a FontSize outside this list is shown with no size
        /// ticked.
        /// </summary>
        private static readonly float[] sizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 };
        private readonly ToolStripMenuItemEx fontItem = new ToolStripMenuItemEx(HtmlEditorDialogs.Font);
        private readonly ToolStripMenuItemEx sizeItem = new ToolStripMenuItemEx(HtmlEditorDialogs.FontSize);
        private readonly ToolStripMenuItemEx textColorItem = new ToolStripMenuItemEx(HtmlEditorDialogs.TextColor);
        private readonly ToolStripMenuItemEx backColorItem = new ToolStripMenuItemEx(HtmlEditorDialogs.HighlightColor);

        public ControlToolStripButtonFontSelector()
        {
            DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { fontItem, sizeItem, new ToolStripSeparator(), textColorItem, backColorItem });
            // Rebuilding on every opening makes the ticks follow SelectedFont and FontSize as they
            // are at that moment.
            DropDownOpening += (sender, e) => fillMenus();
            textColorItem.Click += (sender, e) => pickColor(TextColor, SelectTextColor);
            backColorItem.Click += (sender, e) => pickColor(BackgroundColor, SelectBackgroundColor);
        }

        /// <summary>The font family shown.</summary>
        public string SelectedFont { get; set; } = string.Empty;

        /// <summary>The size shown, in the editor's font unit.</summary>
        public float FontSize { get; set; }

        public Color TextColor { get; set; } = Color.Empty;

        public Color BackgroundColor { get; set; } = Color.Empty;

        public event EventHandler SelectedFontChanged;

        public event EventHandler SelectedFontSizeChanged;

        public event EventHandler SelectedTextColorChanged;

        public event EventHandler SelectedTextBackColorChanged;

        public void SelectFont(string font)
        {
            SelectedFont = font;
            SelectedFontChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectFontSize(float size)
        {
            FontSize = size;
            SelectedFontSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectTextColor(Color color)
        {
            TextColor = color;
            SelectedTextColorChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SelectBackgroundColor(Color color)
        {
            BackgroundColor = color;
            SelectedTextBackColorChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A click opens the menu.</summary>
        public override void PerformAction()
        {
            ShowDropDown();
        }

        /// <summary>
        /// A click on the button itself opens the menu, and the base OnClick is not called.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            PerformAction();
        }

        private void fillMenus()
        {
            fontItem.DropDownItems.Clear();
            foreach (FontFamily family in FontFamily.Families)
            {
                string name = family.Name;
                // Names are compared ignoring case, so a selection that differs from the family
                // name only in case still ticks that family.
                var item = new ToolStripMenuItemEx(name) { Checked = string.Equals(name, SelectedFont, StringComparison.OrdinalIgnoreCase) };
                item.Click += (sender, e) => SelectFont(name);
                fontItem.DropDownItems.Add(item);
            }
            sizeItem.DropDownItems.Clear();
            foreach (float size in sizes)
            {
                float value = size;
                // The tolerance of 0.05 lets a size of 10.02 read back from the editor still tick
                // 10, while 10.1 ticks no size.
                var item = new ToolStripMenuItemEx(size.ToString()) { Checked = Math.Abs(size - FontSize) < 0.05f };
                item.Click += (sender, e) => SelectFontSize(value);
                sizeItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Starts the dialog at black when no colour is set (Color.Empty). The Select method, and
        /// so the event, runs only when the dialog returns OK; cancelling changes nothing.
        /// </summary>
        private void pickColor(Color current, Action<Color> select)
        {
            Color color = current.IsEmpty ? Color.Black : current;
            if (CommonUIUtils.ShowColorDialog(this, ref color) == DialogResult.OK)
                select(color);
        }
    }
}
