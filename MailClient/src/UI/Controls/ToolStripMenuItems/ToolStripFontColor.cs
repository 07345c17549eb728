/*
 * A menu item holding a colour: setting Color stores it, repaints and raises ColorChanged; a click
 * opens the colour dialog on the current colour and keeps the pick only on OK; painting draws a
 * square of the colour.
 */
using System;
using System.Drawing;
using MailClient.Common.UI;
using MailClient.Common.UI.Controls;

namespace MailClient.UI.Controls.ToolStripMenuItems
{
    /// <summary>A menu item of a colour: it shows the colour, and a click picks another in the colour dialog.</summary>
    public class ToolStripFontColor : ToolStripMenuItemEx
    {
        /// <summary>
        /// Empty means no colour: no square is painted and the dialog opens on white.
        /// </summary>
        private Color color = Color.Empty;

        /// <summary>The colour; setting it raises ColorChanged.</summary>
        public Color Color
        {
            get => color;
            set
            {
                color = value;
                Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ColorChanged;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Color picked = color.IsEmpty ? Color.White : color;
            if (CommonUIUtils.ShowColorDialog(Owner, ref picked) == System.Windows.Forms.DialogResult.OK)
                Color = picked;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            if (color.IsEmpty)
                return;
            // The square is inset 4 pixels, so its side is the height less 8; a height of 22 gives
            // 14.
            int side = Height - 8;
            using (var brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, 4, 4, side, side);
        }
    }
}
