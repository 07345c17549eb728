/*
 * Draws and runs a tree view itself instead of using the platform tree. LayoutRows walks the nodes
 * depth first, skipping the children of collapsed nodes, and gives each shown node a full width
 * row in client coordinates. Those rows serve both painting and hit testing through GetNodeAt.
 * Changes go through NodesChanged, which BeginUpdate and EndUpdate hold back until the last
 * EndUpdate. Mouse presses select a node or toggle its expander, and a press that moves past the
 * system drag size starts a drag. Drag over and drop events are passed to the node under the
 * cursor when it implements IDropTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// A tree drawn by the program: for each node shown, an expander when it has nodes, a check
    /// box (CheckBoxes), its image, its text, a badge at the right (NodeBadge, such as a count) and
    /// right of it a warning (IWarningTreeNode).
    /// A click selects a node, a click on its expander (or a double-click) shows or hides its
    /// nodes; a node dragged off starts a drag of a TreeNodeDataObject, and drags over nodes that
    /// take drops (IDropTreeNode) are handed to them.
    /// </summary>
    public class ControlTreeView : ScrollableControl
    {
        /// <summary>
        /// The nodes shown, top to bottom, as last laid out; each node's Bounds is set to match its
        /// place here.
        /// </summary>
        private readonly List<TreeNode> rows = new List<TreeNode>();
        private TreeNode selectedNode;
        /// <summary>
        /// Count of open BeginUpdate calls; layout runs only while it is zero.
        /// </summary>
        private int updating;
        private Point dragStart;
        /// <summary>
        /// The node under the last left press that may still start a drag; cleared on release,
        /// after a toggle and when a drag starts.
        /// </summary>
        private TreeNode pressedNode;

        public ControlTreeView()
        {
            Nodes = new TreeNodeCollection(null, this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
            AllowDrop = true;
            BackColor = SystemColors.Window;
        }

        public TreeNodeCollection Nodes { get; }

        /// <summary>The images nodes name by ImageKey.</summary>
        public ImageProviderList ImageList { get; } = new ImageProviderList();

        /// <summary>The text colour of the nodes at the top (accounts, headings).</summary>
        public Color FirstLevelNodeForeColor { get; set; } = SystemColors.ControlText;

        /// <summary>Whether nodes with ShowCheckbox have a check box.</summary>
        public bool CheckBoxes { get; set; }

        /// <summary>What is drawn at the right of a node (Text null for nothing), and whether it stands out.</summary>
        public Func<TreeNode, (string Text, bool Highlight)> NodeBadge { get; set; }

        /// <summary>Raised when another node (or none) has been selected.</summary>
        public event EventHandler AfterSelect;

        public TreeNode SelectedNode
        {
            get => selectedNode;
            set
            {
                if (selectedNode == value)
                    return;
                selectedNode = value;
                // Every ancestor of the new selection is expanded so the selected node is among
                // the shown rows.
                for (var parent = value?.Parent; parent != null; parent = parent.Parent)
                    parent.Expand();
                Invalidate();
                // Raised after the change, also when the selection is cleared.
                AfterSelect?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Holds back laying out and drawing until as many EndUpdate calls.</summary>
        public void BeginUpdate() => updating++;

        public void EndUpdate()
        {
            // Only the call that brings the count back to zero lays out and repaints.
            if (--updating == 0)
                NodesChanged();
        }

        /// <summary>The node shown at the point of the client area; null for none.</summary>
        public TreeNode GetNodeAt(Point point) => rows.FirstOrDefault(n => n.Bounds.Contains(point));

        /// <summary>Lays the nodes out again and draws them; a selected node no longer in the tree is let go.</summary>
        internal void NodesChanged()
        {
            if (updating > 0)
                return;
            if (selectedNode != null && selectedNode.TreeView != this)
                SelectedNode = null;
            LayoutRows();
            Invalidate();
        }

        /// <summary>
        /// Height is the larger of the font height and a scaled 20, plus 4 and the node's top
        /// margin; a 15 pixel font with a scaled 20 and no margin gives 24.
        /// </summary>
        private int RowHeight(TreeNode node) => Math.Max((node.NodeFont ?? Font).Height, ScaleUtils.Scale(this, new Size(0, 20)).Height) + 4 + node.NodeTopMargin;

        private int Indent => ScaleUtils.Scale(this, new Size(16, 0)).Width;

        private void LayoutRows()
        {
            rows.Clear();
            // Starts at the scroll offset, which is zero or negative, so Bounds are in client
            // coordinates. Scrolled down by 50, the first row starts at -50.
            int y = AutoScrollPosition.Y;
            void add(TreeNodeCollection nodes)
            {
                foreach (var node in nodes)
                {
                    int height = RowHeight(node);
                    node.Bounds = new Rectangle(0, y, ClientSize.Width, height);
                    y += height;
                    rows.Add(node);
                    if (node.IsExpanded)
                        add(node.Nodes);
                }
            }
            add(Nodes);
            // The content height is y less the offset: three rows of 24 scrolled by 50 end at y
            // 22, giving 72.
            AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
        }

        private Rectangle ExpanderBounds(TreeNode node)
        {
            var row = RowArea(node);
            // One indent per level above the first: with an indent of 16, a node of Level 3 has
            // its expander from x 32 to 48, and the check box or image starts at 48.
            return new Rectangle(row.X + (node.Level - 1) * Indent, row.Y, Indent, row.Height);
        }

        /// <summary>The node's row less its top margin.</summary>
        private static Rectangle RowArea(TreeNode node) => new Rectangle(node.Bounds.X, node.Bounds.Y + node.NodeTopMargin, node.Bounds.Width, node.Bounds.Height - node.NodeTopMargin);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Unlike NodesChanged, this only recomputes rows; repainting is left to the layout's
            // caller and ResizeRedraw.
            if (updating == 0)
                LayoutRows();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // Scrolling changes AutoScrollPosition, so every row's Bounds must be recomputed.
            NodesChanged();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            NodesChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var graphics = e.Graphics;
            // A background of brightness under one half counts as dark, which asks node images for
            // inverted versions.
            bool dark = BackColor.GetBrightness() < 0.5f;
            // A copy: a node told where its warning is drawn has the tree laid out anew.
            foreach (var node in rows.ToList())
            {
                // Rows outside the area being painted are skipped.
                if (!node.Bounds.IntersectsWith(e.ClipRectangle))
                    continue;
                var row = RowArea(node);
                bool selected = node == selectedNode;
                if (selected)
                    using (var brush = new SolidBrush(Focused ? SystemColors.Highlight : SystemColors.ControlLight))
                        graphics.FillRectangle(brush, row);
                var font = node.NodeFont ?? Font;
                var color = selected && Focused ? SystemColors.HighlightText : node.ForeColor.IsEmpty ? ForeColor : node.ForeColor;

                var expander = ExpanderBounds(node);
                if (node.Nodes.Count > 0)
                {
                    int s = expander.Width / 4, cx = expander.X + expander.Width / 2, cy = expander.Y + expander.Height / 2;
                    // Expanded nodes get a triangle pointing down, collapsed ones a triangle
                    // pointing right. With an expander 16 wide, s is 4 and the collapsed triangle
                    // runs from (cx-2, cy-4) to (cx+2, cy) to (cx-2, cy+4).
                    var points = node.IsExpanded
                        ? new[] { new Point(cx - s, cy - s / 2), new Point(cx + s, cy - s / 2), new Point(cx, cy + s / 2) }
                        : new[] { new Point(cx - s / 2, cy - s), new Point(cx + s / 2, cy), new Point(cx - s / 2, cy + s) };
                    using (var brush = new SolidBrush(SystemColors.GrayText))
                        graphics.FillPolygon(brush, points);
                }
                int x = expander.Right;
                int side = ScaleUtils.Scale(this, new Size(16, 16)).Width;
                if (CheckBoxes && node.ShowCheckbox)
                {
                    // Only the outline of the box is drawn, 2 pixels smaller than the image
                    // square; the node's CheckColor is used when set.
                    var box = new Rectangle(x, row.Y + (row.Height - side) / 2, side - 2, side - 2);
                    using (var pen = new Pen(node.CheckColor.IsEmpty ? SystemColors.ControlDark : node.CheckColor))
                        graphics.DrawRectangle(pen, box);
                    x += side + 2;
                }
                var imageSize = new Size(side, side);
                // The node's own ImageList comes first; without one the tree's list is asked by
                // key. A selected node uses SelectedImageKey when set, else ImageKey.
                var image = node.ImageList?.GetSuitableImageForSize(imageSize, dark && node.AllowImageInvert)
                    ?? ImageList.GetImage(selected ? node.SelectedImageKey ?? node.ImageKey : node.ImageKey, graphics, imageSize);
                if (image != null)
                {
                    graphics.DrawImage(image, new Rectangle(x, row.Y + (row.Height - side) / 2, side, side));
                    x += side + 4;
                }

                // The right side is filled from the edge inward: warning icon, then badge, and the
                // text gets what remains, never less than zero width.
                int right = row.Right - 4;
                if (node is IWarningTreeNode { ShowWarning: true } warning)
                {
                    // The node is told where its icon is drawn.
                    warning.WarningBounds = new Rectangle(right - side, row.Y + (row.Height - side) / 2, side, side);
                    graphics.DrawIcon(SystemIcons.Warning, warning.WarningBounds);
                    right -= side + 4;
                }
                // With no NodeBadge the default pair has null text, so nothing is drawn and no
                // room is taken.
                var badge = NodeBadge?.Invoke(node) ?? default;
                if (!string.IsNullOrEmpty(badge.Text))
                {
                    var badgeFont = badge.Highlight ? FontCache.CreateFont(font, FontStyle.Bold) : font;
                    int width = TextRenderer.MeasureText(graphics, badge.Text, badgeFont).Width;
                    TextRenderer.DrawText(graphics, badge.Text, badgeFont, new Rectangle(right - width, row.Y, width, row.Height), color, TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.NoPrefix);
                    right -= width + 4;
                }
                TextRenderer.DrawText(graphics, node.Text, font, new Rectangle(x, row.Y, Math.Max(0, right - x), row.Height), color, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken first so a selection made by this press is drawn in the focused
            // colours.
            Focus();
            pressedNode = GetNodeAt(e.Location);
            dragStart = e.Location;
            // The press position is kept for every button, but only a left press on a node
            // selects, toggles or arms a drag.
            if (pressedNode == null || e.Button != MouseButtons.Left)
                return;
            if (pressedNode.Nodes.Count > 0 && ExpanderBounds(pressedNode).Contains(e.Location))
            {
                Toggle(pressedNode);
                // A press on the expander toggles the node without selecting it, and clearing
                // pressedNode keeps it from starting a drag.
                pressedNode = null;
            }
            else
                SelectedNode = pressedNode;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var node = GetNodeAt(e.Location);
            // On the expander each press of the double-click already toggled, so the double-click
            // toggles only when it lands elsewhere on the row.
            if (node != null && node.Nodes.Count > 0 && !ExpanderBounds(node).Contains(e.Location))
                Toggle(node);
        }

        private static void Toggle(TreeNode node)
        {
            if (node.IsExpanded)
                node.Collapse();
            else
                node.Expand();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (pressedNode == null || e.Button != MouseButtons.Left)
                return;
            var size = SystemInformation.DragSize;
            // A drag starts once the pointer moves farther than the system drag size on either
            // axis from the press.
            if (Math.Abs(e.X - dragStart.X) > size.Width || Math.Abs(e.Y - dragStart.Y) > size.Height)
            {
                var node = pressedNode;
                // Cleared before DoDragDrop so further moves during or after the drag cannot start
                // a second one.
                pressedNode = null;
                DoDragDrop(new DataObject(new TreeNodeDataObject(node)), DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            pressedNode = null;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // Nodes that do not take drops, and empty space, refuse the drag.
            if (GetNodeAt(PointToClient(new Point(e.X, e.Y))) is IDropTreeNode node)
                node.DragOver(e);
            else
                e.Effect = DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (GetNodeAt(PointToClient(new Point(e.X, e.Y))) is IDropTreeNode node)
            {
                // DragOver is asked again for the drop point, and the node receives the drop only
                // if that leaves an effect other than None.
                node.DragOver(e);
                if (e.Effect != DragDropEffects.None)
                    node.DragDrop(e);
            }
        }
    }
}
