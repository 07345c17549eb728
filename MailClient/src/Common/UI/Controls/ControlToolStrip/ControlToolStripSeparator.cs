/*
 * Draws a plain vertical separator as a tool strip item: a line down its centre, stopping a few
 * pixels short of the top and bottom, at a preferred size of 9 by 24 scaled for the control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>A thin upright line between groups of a ControlToolStrip's items.</summary>
    public class ControlToolStripSeparator : ToolStripItem
    {
        public ControlToolStripSeparator()
        {
            // Unscaled starting size; GetPreferredSize gives the scaled size used in layout.
            Size = new Size(9, 24);
        }

        public override Size GetPreferredSize(Size proposedSize) => new Size(ScaleUtils.Scale(this, 9), ScaleUtils.Scale(this, 24));

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using var pen = new Pen(SystemColors.ControlDark);
            int x = Width / 2;
            e.Graphics.DrawLine(pen, x, 4, x, Height - 5);
        }
    }
}
