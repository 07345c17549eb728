using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// A flat button of a tool strip, drawn by the program: its image (ImageList) at the middle,
    /// a frame while the mouse is over it or it is pressed; its text is its tooltip.
    /// </summary>
    public class ControlToolStripButton : Control
    {
        private readonly ToolTip toolTip = new ToolTip();
        private bool hover;
        private bool pressed;
        private MailClient.Common.UI.ImageList.ImageList imageList;

        public ControlToolStripButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public MailClient.Common.UI.ImageList.ImageList ImageList
        {
            get => imageList;
            set { imageList = value; Invalidate(); }
        }

        public ButtonDisplayStyle Style { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            toolTip.SetToolTip(this, Text);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hover = pressed = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressed = e.Button == MouseButtons.Left;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            pressed = false;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (hover || pressed)
                using (var pen = new Pen(pressed ? SystemColors.ControlDarkDark : SystemColors.ControlDark))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            int side = Math.Min(Math.Min(Width, Height) - 4, ScaleUtils.Scale(this, new Size(16, 16)).Width);
            var image = side > 0 ? imageList?.GetSuitableImageForSize(new Size(side, side), false) : null;
            if (image != null)
                e.Graphics.DrawImage(image, new Rectangle((Width - side) / 2, (Height - side) / 2, side, side));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
