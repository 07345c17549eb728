/*
 * Draws a button as a card with an image at the left, a bold title and a wrapped description below
 * it, and makes it behave as one of a group. Checking one button walks its parent's controls and
 * unchecks every other ControlOptionButton there, so at most one per parent stays checked. A click
 * checks the button before its Click handlers run, and Enter can click it when ClickOnEnter is
 * set. Painting lays the pieces out from left to right: the frame in a state taken from Checked
 * and focus, the image centred vertically, then the title measured so the description starts just
 * under it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// A large button that offers one choice of several: its image, its title in bold and its
    /// description under it. Clicking it checks it and unchecks the other option buttons beside it.
    /// </summary>
    public class ControlOptionButton : Button
    {
        /// <summary>
        /// Unscaled side of the square image; OnPaint scales it for the control before drawing.
        /// </summary>
        private const int ImageSize = 32;

        private bool isChecked;
        private string description;
        private ImageList.ImageList imageList;

        /// <summary>Enter on the focused button clicks it.</summary>
        public bool ClickOnEnter { get; set; }

        /// <summary>On a dark background the image is drawn inverted.</summary>
        public bool AllowImageInvert { get; set; } = true;

        public string Description
        {
            get => description;
            set { description = value; Invalidate(); }
        }

        public new ImageList.ImageList ImageList
        {
            get => imageList;
            set { imageList = value; Invalidate(); }
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                // The early return ends the chain of sibling updates: unchecking a sibling that is
                // already unchecked does nothing.
                if (isChecked == value)
                    return;
                isChecked = value;
                // Only a check reaches the siblings; setting false just repaints this button. A
                // sibling set false does not loop back, since its setter gets false.
                if (value && Parent != null)
                {
                    foreach (Control sibling in Parent.Controls)
                        if (sibling is ControlOptionButton other && other != this)
                            other.Checked = false;
                }
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Set before base.OnClick so Click handlers already see this button checked and the
            // others unchecked.
            Checked = true;
            base.OnClick(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter is taken only when ClickOnEnter is set and this button has focus; any other
            // key, or Enter otherwise, goes on to the base handling.
            if (ClickOnEnter && keyData == Keys.Enter && Focused)
            {
                PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            var g = pevent.Graphics;
            // A checked button is drawn pressed whether or not it has focus; an unchecked one is
            // drawn as the default button only while focused.
            ButtonRenderer.DrawButton(g, ClientRectangle, isChecked ? PushButtonState.Pressed : Focused ? PushButtonState.Default : PushButtonState.Normal);
            int left = Padding.Left + 8;
            // The image is asked for inverted only when AllowImageInvert is set and IsDarkColor
            // reports the background as dark.
            var image = imageList?.GetSuitableImageForSize(this, new Size(ImageSize, ImageSize), AllowImageInvert && BackColor.IsDarkColor());
            if (image != null)
            {
                var size = ScaleUtils.Scale(this, new Size(ImageSize, ImageSize));
                g.DrawImage(image, new Rectangle(left, (Height - size.Height) / 2, size.Width, size.Height));
                // Text moves right past the image and an 8 pixel gap; with no image it starts at
                // Padding.Left plus 8.
                left += size.Width + 8;
            }
            var textBounds = new Rectangle(left, Padding.Top + 6, Width - left - Padding.Right - 8, Height - Padding.Vertical - 12);
            var bold = FontCache.CreateFont(Font, FontStyle.Bold);
            // The title is measured with the same bold font and word wrapping used to draw it, so
            // its wrapped height is known. If the title takes 20 pixels, the description starts 20
            // pixels lower and has 20 pixels less height, cut off with an ellipsis when it does
            // not fit.
            int titleHeight = TextRenderer.MeasureText(g, Text, bold, textBounds.Size, TextFormatFlags.WordBreak).Height;
            TextRenderer.DrawText(g, Text, bold, textBounds, ForeColor, TextFormatFlags.WordBreak);
            textBounds.Y += titleHeight;
            textBounds.Height -= titleHeight;
            TextRenderer.DrawText(g, description, Font, textBounds, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }
    }
}
