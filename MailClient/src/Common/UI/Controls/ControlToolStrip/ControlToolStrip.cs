using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// A tool strip drawn by the program: its items (ToolStripItem controls) in one row, in the
    /// order of their groups (ItemGroups), each at its Position. Items at Right, and items at Left
    /// that do not fit, go to the drop-down of a "more" button at the end (MoreButtonKind);
    /// Shared items are on the row and in that drop-down. A right click on the strip or an item
    /// raises BeforeContextMenuOpen with that item, then opens the strip's ContextMenuStrip.
    /// </summary>
    public class ControlToolStrip : Control
    {
        /// <summary>Tells which item a context menu of the strip is opened for.</summary>
        public class BeforeContextMenuOpenEventArgs : EventArgs
        {
            public BeforeContextMenuOpenEventArgs(ToolStripItem selectedItem)
            {
                SelectedItem = selectedItem;
            }

            /// <summary>The item under the mouse; null for the strip's empty space.</summary>
            public ToolStripItem SelectedItem { get; }

            /// <summary>Set to open no menu.</summary>
            public bool Cancel { get; set; }
        }

        /// <summary>The items of a strip: adding or removing one adds it to or removes it from the strip's controls.</summary>
        public class ItemCollection : Collection<ToolStripItem>
        {
            private readonly ControlToolStrip owner;

            internal ItemCollection(ControlToolStrip owner)
            {
                this.owner = owner;
            }

            public void AddRange(IEnumerable<ToolStripItem> items)
            {
                foreach (var item in items)
                    Add(item);
            }

            protected override void InsertItem(int index, ToolStripItem item)
            {
                if (Contains(item))
                    Remove(item);
                base.InsertItem(Math.Min(index, Count), item);
                if (!owner.syncing)
                {
                    owner.syncing = true;
                    try
                    {
                        owner.Controls.Add(item);
                    }
                    finally
                    {
                        owner.syncing = false;
                    }
                }
                owner.PerformLayout();
            }

            protected override void SetItem(int index, ToolStripItem item)
            {
                owner.Controls.Remove(this[index]);
                base.SetItem(index, item);
                owner.Controls.Add(item);
                owner.PerformLayout();
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                if (!owner.syncing)
                {
                    owner.syncing = true;
                    try
                    {
                        owner.Controls.Remove(item);
                    }
                    finally
                    {
                        owner.syncing = false;
                    }
                }
                owner.PerformLayout();
            }

            protected override void ClearItems()
            {
                var items = this.ToList();
                base.ClearItems();
                owner.syncing = true;
                try
                {
                    foreach (var item in items)
                        owner.Controls.Remove(item);
                }
                finally
                {
                    owner.syncing = false;
                }
                owner.PerformLayout();
            }
        }

        private readonly ControlToolStripButton moreButton;
        private readonly ContextMenuStripEx moreMenu = new ContextMenuStripEx();
        private readonly List<ToolStripItem> moreItems = new List<ToolStripItem>();
        private MoreButtonVisibility moreButtonKind = MoreButtonVisibility.MoreButton;
        private bool expanded;
        private bool syncing;
        private ToolStripAlignment itemsAlignment = ToolStripAlignment.Left;

        public ControlToolStrip()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            Items = new ItemCollection(this);
            moreButton = new ControlToolStripButton { Text = "»", Style = ButtonDisplayStyle.Text, Name = "moreButton" };
            moreButton.Click += MoreButton_Click;
            Controls.Add(moreButton);
            Height = 26;
        }

        /// <summary>Raised before the strip's context menu opens, with the item it is opened for.</summary>
        public event EventHandler<BeforeContextMenuOpenEventArgs> BeforeContextMenuOpen;

        public ItemCollection Items { get; }

        /// <summary>The strip's groups, in the order their items are shown (see RefreshGroups).</summary>
        public List<ToolStripItemGroup> ItemGroups { get; } = new List<ToolStripItemGroup>();

        /// <summary>Which end the row of items starts at.</summary>
        public ToolStripAlignment ItemsAlignment
        {
            get => itemsAlignment;
            set
            {
                itemsAlignment = value;
                PerformLayout();
            }
        }

        public MoreButtonVisibility MoreButtonKind
        {
            get => moreButtonKind;
            set
            {
                moreButtonKind = value;
                expanded = false;
                PerformLayout();
            }
        }

        /// <summary>Whether the button is the strip's own "more" button.</summary>
        public bool IsMoreButton(ControlToolStripButton button) => button != null && button == moreButton;

        /// <summary>
        /// The items ordered by their groups: those of the groups in ItemGroups in that order, then
        /// the others, each group's items in the order of Items.
        /// </summary>
        public IEnumerable<ToolStripItem> GetGroupedItems()
        {
            var order = ItemGroups.Select(g => g.GroupName).ToList();
            return Items.Select((item, index) => (item, index))
                .OrderBy(x => { int i = order.IndexOf(x.item.GroupKey); return i < 0 ? order.Count : i; })
                .ThenBy(x => x.index)
                .Select(x => x.item)
                .ToList();
        }

        /// <summary>Puts Items in the order of their groups (GetGroupedItems) and lays them out again.</summary>
        public void RefreshGroups()
        {
            var grouped = GetGroupedItems().ToList();
            SuspendLayout();
            for (int i = 0; i < grouped.Count; i++)
            {
                if (!ReferenceEquals(Items[i], grouped[i]))
                {
                    Items.Remove(grouped[i]);
                    Items.Insert(i, grouped[i]);
                }
            }
            ResumeLayout();
            PerformLayout();
        }

        /// <summary>Raises BeforeContextMenuOpen for the item (null for the strip) and opens the ContextMenuStrip there.</summary>
        internal void OpenContextMenu(ToolStripItem item, Point screenLocation)
        {
            var args = new BeforeContextMenuOpenEventArgs(item);
            BeforeContextMenuOpen?.Invoke(this, args);
            if (!args.Cancel && ContextMenuStrip != null)
                ContextMenuStrip.Show(screenLocation);
        }

        /// <summary>An item added to the strip's controls (as designer code does) becomes one of its Items, at the end.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (syncing || Items == null || !(e.Control is ToolStripItem item) || item == moreButton || Items.Contains(item))
                return;
            syncing = true;
            try
            {
                Items.Add(item);
            }
            finally
            {
                syncing = false;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (syncing || Items == null || !(e.Control is ToolStripItem item) || !Items.Contains(item))
                return;
            syncing = true;
            try
            {
                Items.Remove(item);
            }
            finally
            {
                syncing = false;
            }
        }

        /// <summary>The system's context-menu message is left alone: the menu opens from the mouse (OpenContextMenu), after BeforeContextMenuOpen.</summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CONTEXTMENU = 0x007B;
            if (m.Msg == WM_CONTEXTMENU)
                return;
            base.WndProc(ref m);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                OpenContextMenu(null, PointToScreen(e.Location));
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Items == null || moreButton == null)
                return;

            moreItems.Clear();
            var row = new List<ToolStripItem>();
            foreach (var item in Items)
            {
                if (!item.IsShown || item.Position == ToolStripItemPosition.None)
                {
                    item.SetLaidOut(false);
                    continue;
                }
                if (item.Position == ToolStripItemPosition.Right)
                {
                    item.SetLaidOut(false);
                    if (!(item is ControlToolStripSeparator))
                        moreItems.Add(item);
                    continue;
                }
                row.Add(item);
                if (item.Position == ToolStripItemPosition.Shared)
                    moreItems.Add(item);
            }

            int left = Padding.Left, top = Padding.Top;
            int rowHeight = row.Select(i => i.GetPreferredSize(Size.Empty).Height).DefaultIfEmpty(ScaleUtils.Scale(this, 24)).Max();
            int moreWidth = moreButton.GetPreferredSize(Size.Empty).Width;
            bool wrap = moreButtonKind == MoreButtonVisibility.MoreAndLessButton && expanded;
            int right = Width - Padding.Right - (moreButtonKind != MoreButtonVisibility.None ? moreWidth : 0);
            var overflow = new List<ToolStripItem>();
            var placed = new List<ToolStripItem>();
            foreach (var item in row)
            {
                var size = item.GetPreferredSize(Size.Empty);
                if (left + size.Width > right && left > Padding.Left)
                {
                    if (!wrap)
                    {
                        item.SetLaidOut(false);
                        if (!(item is ControlToolStripSeparator) && !moreItems.Contains(item))
                            overflow.Add(item);
                        continue;
                    }
                    left = Padding.Left;
                    top += rowHeight;
                }
                item.Bounds = new Rectangle(left, top + (rowHeight - size.Height) / 2, size.Width, size.Height);
                item.SetLaidOut(true);
                placed.Add(item);
                left += size.Width;
            }
            // Aligned right, a single row is moved against the strip's right end (before the "more" button).
            if (itemsAlignment == ToolStripAlignment.Right && top == Padding.Top && left < right)
                foreach (var item in placed)
                    item.Left += right - left;
            moreItems.InsertRange(0, overflow);

            bool showMore = moreButtonKind == MoreButtonVisibility.MoreButton ? moreItems.Count > 0
                : moreButtonKind == MoreButtonVisibility.MoreAndLessButton && (overflow.Count > 0 || expanded);
            moreButton.Text = moreButtonKind == MoreButtonVisibility.MoreAndLessButton && expanded ? "«" : "»";
            moreButton.Bounds = new Rectangle(Width - Padding.Right - moreWidth, Padding.Top, moreWidth, rowHeight);
            moreButton.SetLaidOut(showMore);

            int height = top + rowHeight + Padding.Bottom;
            if (Height != height && Dock != DockStyle.Fill)
                Height = Math.Max(height, MinimumSize.Height);
        }

        private void MoreButton_Click(object sender, EventArgs e)
        {
            if (moreButtonKind == MoreButtonVisibility.MoreAndLessButton)
            {
                expanded = !expanded;
                PerformLayout();
                return;
            }
            moreMenu.Items.Clear();
            foreach (var item in moreItems)
            {
                var target = item;
                var menuItem = new ToolStripMenuItemEx(item.DisplayText) { Enabled = item.Enabled };
                if (item is ControlToolStripButton button)
                {
                    menuItem.ImageList = button.ImageList;
                    menuItem.Checked = button.Checked;
                    foreach (System.Windows.Forms.ToolStripItem sub in button.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().ToList())
                        menuItem.DropDownItems.Add(new ToolStripMenuItemEx(sub.Text, sub.Image, (s, a) => sub.PerformClick()));
                }
                menuItem.Click += (s, a) => target.PerformAction();
                moreMenu.Items.Add(menuItem);
            }
            if (moreMenu.Items.Count > 0)
                moreMenu.Show(moreButton, new Point(0, moreButton.Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                moreMenu.Dispose();
            base.Dispose(disposing);
        }
    }
}
