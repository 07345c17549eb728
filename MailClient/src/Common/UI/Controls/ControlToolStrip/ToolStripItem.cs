using System;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// An item of a ControlToolStrip: a control the strip lays out in its row, with the group it
    /// belongs to, its position (on the strip, in the "more" drop-down, or off) and whether it is
    /// shown there. Its own Visible, as the code sets it, also keeps it off the strip.
    /// </summary>
    public class ToolStripItem : Control
    {
        private ToolStripItemPosition position = ToolStripItemPosition.Left;
        private ToolStripItemVisibility visibility = ToolStripItemVisibility.Visible;
        private bool wanted = true;

        public ToolStripItem()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>The group the item belongs to (ControlToolStrip.ItemGroups orders the groups).</summary>
        public string GroupKey { get; set; }

        public ToolStripItemPosition Position
        {
            get => position;
            set
            {
                position = value;
                Strip?.PerformLayout();
            }
        }

        public ToolStripItemVisibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                Strip?.PerformLayout();
            }
        }

        /// <summary>The strip the item is on.</summary>
        public ControlToolStrip Strip => Parent as ControlToolStrip;

        /// <summary>The text shown for the item in lists and menus (its Text, else its Name).</summary>
        public string DisplayText => string.IsNullOrEmpty(Text) ? Name : Text;

        /// <summary>Whether the visibility and the item's own Visible let it be shown at its position.</summary>
        internal bool IsShown => wanted && (visibility == ToolStripItemVisibility.Visible || visibility == ToolStripItemVisibility.Always);

        /// <summary>
        /// Whether the item is shown. On a strip, setting it tells whether the code wants the
        /// item shown; the strip then shows it only where its position and visibility let it.
        /// </summary>
        public new bool Visible
        {
            get => base.Visible;
            set
            {
                wanted = value;
                if (Strip != null)
                    Strip.PerformLayout();
                else
                    base.Visible = value;
            }
        }

        /// <summary>Shows or hides the item for the strip's layout, leaving the Visible the code gave it as it was.</summary>
        internal void SetLaidOut(bool shown)
        {
            base.Visible = shown;
        }

        /// <summary>Runs the item's action, as a click on it does.</summary>
        public virtual void PerformAction()
        {
            OnClick(EventArgs.Empty);
        }

        public void PerformClick()
        {
            PerformAction();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
                Strip?.OpenContextMenu(this, PointToScreen(e.Location));
        }
    }
}
