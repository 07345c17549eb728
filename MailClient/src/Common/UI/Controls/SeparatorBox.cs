using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// A titled part of a page: a group box, or a header (its title over a line) with no frame.
    /// </summary>
    public class SeparatorBox : GroupBox
    {
        public enum Style
        {
            Group,
            Header
        }

        private Style boxStyle;

        public Style BoxStyle
        {
            get => boxStyle;
            set { boxStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (boxStyle == Style.Group)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(BackColor);
            var bold = FontCache.CreateFont(Font, FontStyle.Bold);
            var size = TextRenderer.MeasureText(e.Graphics, Text, bold);
            TextRenderer.DrawText(e.Graphics, Text, bold, new Point(0, 0), ForeColor, TextFormatFlags.NoPrefix);
            int y = size.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, size.Width + 4, y, Width, y);
        }
    }
}
