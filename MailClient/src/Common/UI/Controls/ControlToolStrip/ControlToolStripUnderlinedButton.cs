using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>A button of a row of choices, like a tab: the checked one is underlined.</summary>
    public class ControlToolStripUnderlinedButton : ControlToolStripButton
    {
        public ControlToolStripUnderlinedButton()
        {
            Style = ButtonDisplayStyle.ImageAndText;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Checked)
                using (var brush = new SolidBrush(SystemColors.Highlight))
                    e.Graphics.FillRectangle(brush, 0, Height - 3, Width, 3);
        }
    }
}
