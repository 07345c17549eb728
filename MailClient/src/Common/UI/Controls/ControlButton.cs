using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's push button. A highlighted button is drawn in the selection colours, as the
    /// dialog's main action. With drop-down items a click opens them under the button; with
    /// DropDownSplit only a click on the arrow part at the right does, and the rest clicks as usual.
    /// </summary>
    public class ControlButton : Button
    {
        private const int SplitWidth = 18;

        private readonly ContextMenuStrip dropDown = new ContextMenuStrip();
        private bool isHighlighted;
        private MailClient.Common.UI.ImageList.ImageList imageList;

        public ControlButton()
        {
            UseVisualStyleBackColor = true;
        }

        public event CancelEventHandler DropDownOpening;

        public bool IsHighlighted
        {
            get => isHighlighted;
            set
            {
                isHighlighted = value;
                UseVisualStyleBackColor = !value;
                BackColor = value ? SystemColors.Highlight : SystemColors.Control;
                ForeColor = value ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }

        public ToolStripItemCollection DropDownItems => dropDown.Items;

        /// <summary>The button's picture, given as an ImageList of sizes: the one for 16 by 16 is shown beside the text.</summary>
        public MailClient.Common.UI.ImageList.ImageList ImageList
        {
            get => imageList;
            set
            {
                imageList = value;
                Image = value?.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        public bool DropDownSplit { get; set; } = true;

        protected override void OnClick(EventArgs e)
        {
            if (dropDown.Items.Count == 0 && DropDownOpening == null)
            {
                base.OnClick(e);
                return;
            }
            // Only a click on the arrow part opens the items of a split button.
            if (DropDownSplit && PointToClient(Cursor.Position).X < Width - SplitWidth)
            {
                base.OnClick(e);
                return;
            }
            var opening = new CancelEventArgs();
            DropDownOpening?.Invoke(this, opening);
            if (!opening.Cancel && dropDown.Items.Count > 0)
                dropDown.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (dropDown.Items.Count == 0)
                return;
            // The arrow that tells of the items.
            int x = Width - SplitWidth / 2, y = Height / 2;
            using var brush = new SolidBrush(ForeColor);
            pevent.Graphics.FillPolygon(brush, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                dropDown.Dispose();
            base.Dispose(disposing);
        }
    }
}
