/*
 * Draws a busy indicator: a timer that runs only while the control is visible turns a 270-degree
 * arc a step at each tick and repaints. Painting centres the arc in the largest square that fits,
 * with a transparent background around it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>A turning arc that shows work going on, while the control is visible.</summary>
    public class ControlWaiting : Control
    {
        /// <summary>
        /// At 50 ms a tick, with 30 degrees a step, the arc makes one full turn in 12 ticks, which
        /// is 600 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private int angle;

        public ControlWaiting()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            timer.Tick += (sender, e) =>
            {
                // The modulo keeps the start angle in 0..330, so it never grows without bound.
                angle = (angle + 30) % 360;
                Invalidate();
            };
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding the control stops the timer, so a hidden control does no repaint work.
            timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Leaves two pixels of margin on each side; a control 4 pixels wide or tall, or
            // smaller, draws nothing.
            int side = Math.Min(Width, Height) - 4;
            if (side <= 0)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The pen is an eighth of the side and at least 2 wide: a 52-pixel control has a
            // 48-pixel side and a 6-pixel pen.
            using var pen = new Pen(SystemColors.Highlight, Math.Max(2, side / 8));
            e.Graphics.DrawArc(pen, (Width - side) / 2, (Height - side) / 2, side, side, angle, 270);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
