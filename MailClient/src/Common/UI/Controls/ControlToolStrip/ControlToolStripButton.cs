/*
 * Draws a tool strip button itself and keeps its own hover, pressed and checked state from mouse
 * events. Its preferred width is summed from the image square, the measured text and an arrow part
 * when it has drop-down items; painting uses the same pieces from left to right and puts the arrow
 * at the right edge. The drop-down menu is made on first use, and its item clicks are raised again
 * as DropDownItemClicked with the button as sender. A click is split by where the cursor is: on
 * the arrow part it opens the menu through ShowDropDown, elsewhere it clicks the button;
 * PerformAction always clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// A flat button of a tool strip, drawn by the program: its image (ImageList, or Image when
    /// given) and, as Style says, its text; a frame while the mouse is over it, it is pressed or
    /// checked. Its text is its tooltip. A button with drop-down items has an arrow part at its
    /// right: a click there (or ShowDropDown) opens the items, a click elsewhere clicks the button.
    /// </summary>
    public class ControlToolStripButton : ToolStripItem
    {
        /// <summary>
        /// Unscaled width of the arrow part; used alike for layout, for hit testing a click and for
        /// painting.
        /// </summary>
        private const int ArrowWidth = 10;

        /// <summary>
        /// Owned by the button and released in Dispose; its text follows Text.
        /// </summary>
        private readonly ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Null until DropDown is first read.
        /// </summary>
        private ContextMenuStripEx dropDown;
        private bool hover;
        /// <summary>
        /// True only while the left mouse button is held down over the button.
        /// </summary>
        private bool pressed;
        private bool isChecked;
        private bool isHighlighted;
        private Image image;
        private ButtonDisplayStyle style;
        private MailClient.Common.UI.ImageList.ImageList imageList;

        public ControlToolStripButton()
        {
            Size = new Size(24, 24);
        }

        public event EventHandler CheckedChanged;

        public event CancelEventHandler DropDownOpening;

        public event ToolStripItemClickedEventHandler DropDownItemClicked;

        public MailClient.Common.UI.ImageList.ImageList ImageList
        {
            get => imageList;
            set
            {
                imageList = value;
                Invalidate();
            }
        }

        /// <summary>A picture shown in place of the ImageList's.</summary>
        public Image Image
        {
            get => image;
            set
            {
                image = value;
                Invalidate();
            }
        }

        public ButtonDisplayStyle Style
        {
            get => style;
            set
            {
                style = value;
                // A change of style changes the preferred width, so the strip is laid out again.
                Strip?.PerformLayout();
                Invalidate();
            }
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                Invalidate();
                // Raised only when the value really changes.
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Drawn in the selection colours, as the main action of its strip.</summary>
        public bool IsHighlighted
        {
            get => isHighlighted;
            set
            {
                isHighlighted = value;
                Invalidate();
            }
        }

        /// <summary>The colour of a frame drawn around the button at all times; none when empty.</summary>
        public Color BorderColor { get; set; } = Color.Empty;

        public ToolStripDropDownDirection DropDownDirection { get; set; } = ToolStripDropDownDirection.BelowRight;

        /// <summary>The menu of the button's drop-down items (made when first asked for).</summary>
        public ContextMenuStripEx DropDown
        {
            get
            {
                if (dropDown == null)
                {
                    dropDown = new ContextMenuStripEx();
                    // Handlers are added once, when the menu is made, so each item click is raised
                    // once with this button as sender.
                    dropDown.ItemClicked += (sender, e) => DropDownItemClicked?.Invoke(this, e);
                    // Adding or removing items can turn the arrow part on or off, so the button is
                    // repainted.
                    dropDown.ItemAdded += (sender, e) => Invalidate();
                    dropDown.ItemRemoved += (sender, e) => Invalidate();
                }
                return dropDown;
            }
        }

        public ToolStripItemCollection DropDownItems => DropDown.Items;

        /// <summary>
        /// A handler on DropDownOpening counts as a drop-down even with no items yet, so that
        /// handler can fill the menu when it opens.
        /// </summary>
        private bool HasDropDown => (dropDown != null && dropDown.Items.Count > 0) || DropDownOpening != null;

        /// <summary>Opens the drop-down items under the button (DropDownOpening may fill or cancel them first).</summary>
        public void ShowDropDown()
        {
            var opening = new CancelEventArgs();
            DropDownOpening?.Invoke(this, opening);
            // Nothing opens when a handler cancels or the menu is still empty after
            // DropDownOpening.
            if (opening.Cancel || DropDown.Items.Count == 0)
                return;
            bool above = DropDownDirection == ToolStripDropDownDirection.AboveLeft || DropDownDirection == ToolStripDropDownDirection.AboveRight;
            // For an upward direction the menu is anchored at the button's top edge, otherwise at
            // its bottom edge, so in both cases it opens next to the button.
            DropDown.Show(this, above ? new Point(0, 0) : new Point(0, Height), DropDownDirection);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int side = ScaleUtils.Scale(this, 24);
            // Text style starts from a small margin, the other styles from the image square.
            // Taking the scaled sizes as 24, 8, 4 and 10, a Text button with text 40 wide and a
            // drop-down is 8 + 40 + 4 + 10 = 62 wide and 24 high; an Image button without one is
            // 24 by 24.
            int width = style == ButtonDisplayStyle.Text ? ScaleUtils.Scale(this, 8) : side;
            if (style != ButtonDisplayStyle.Image && !string.IsNullOrEmpty(Text))
                width += TextRenderer.MeasureText(Text, Font).Width + ScaleUtils.Scale(this, 4);
            if (HasDropDown)
                width += ScaleUtils.Scale(this, ArrowWidth);
            return new Size(width, side);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            toolTip.SetToolTip(this, Text);
            // An Image button's width does not depend on its text, so layout is skipped for it.
            if (style != ButtonDisplayStyle.Image)
                Strip?.PerformLayout();
        }

        protected override void OnClick(EventArgs e)
        {
            // A button with items opens them from its arrow part; elsewhere it clicks as usual.
            if (HasDropDown && PointToClient(Cursor.Position).X >= Width - ScaleUtils.Scale(this, ArrowWidth) && ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        public override void PerformAction()
        {
            // Goes straight to the base click, so a programmatic click never opens the drop-down,
            // whatever the cursor position.
            base.OnClick(EventArgs.Empty);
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
            // Leaving cancels the pressed look too, so dragging off a held button draws it
            // unpressed.
            hover = pressed = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Other mouse buttons never draw the button pressed.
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
            var g = e.Graphics;
            // The highlight fill wins over the checked fill when both apply.
            if (isHighlighted)
                g.FillRectangle(SystemBrushes.Highlight, ClientRectangle);
            else if (isChecked)
                g.FillRectangle(SystemBrushes.ControlLight, ClientRectangle);
            // The hover, pressed or checked frame replaces BorderColor, and is darker when pressed
            // or checked.
            if (hover || pressed || isChecked)
                using (var pen = new Pen(pressed || isChecked ? SystemColors.ControlDarkDark : SystemColors.ControlDark))
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            else if (!BorderColor.IsEmpty)
                using (var pen = new Pen(BorderColor))
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

            int arrow = HasDropDown ? ScaleUtils.Scale(this, ArrowWidth) : 0;
            int x = 2;
            if (style != ButtonDisplayStyle.Text)
            {
                // The image square fits inside the height and the width less the arrow part with 2
                // pixels on each side, but is never bigger than the scaled 16. With Width 34, an
                // arrow of 10 and Height 24, min(24, 24) - 4 = 20, capped to 16.
                int side = Math.Min(Math.Min(Width - arrow, Height) - 4, ScaleUtils.Scale(this, new Size(16, 16)).Width);
                // An Image that is set is used as is; the ImageList is asked only when there is
                // room.
                var picture = image ?? (side > 0 ? imageList?.GetSuitableImageForSize(new Size(side, side), false) : null);
                if (picture != null && side > 0)
                {
                    // Image style centres the image horizontally in the space left of the arrow;
                    // otherwise it sits as far from the left as from the top. With the numbers
                    // above both give 4, and text then starts at x 22.
                    int left = style == ButtonDisplayStyle.Image ? (Width - arrow - side) / 2 : (Height - side) / 2;
                    g.DrawImage(picture, new Rectangle(left, (Height - side) / 2, side, side));
                    x = left + side + 2;
                }
            }
            if (style != ButtonDisplayStyle.Image && !string.IsNullOrEmpty(Text))
            {
                // Highlighted text uses the selection text colour even when the button is
                // disabled.
                var color = isHighlighted ? SystemColors.HighlightText : Enabled ? ForeColor : SystemColors.GrayText;
                TextRenderer.DrawText(g, Text, Font, new Rectangle(x, 0, Width - arrow - x, Height), color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            if (arrow > 0)
            {
                // The arrow is centred in the arrow part and drawn as a small triangle pointing
                // down.
                int ax = Width - arrow / 2 - 1, ay = Height / 2;
                using var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText);
                g.FillPolygon(brush, new[] { new Point(ax - 3, ay - 1), new Point(ax + 3, ay - 1), new Point(ax, ay + 2) });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
                // The menu exists only if DropDown was read, hence the null check.
                dropDown?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
