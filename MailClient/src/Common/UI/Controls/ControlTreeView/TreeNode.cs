using System.Drawing;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// A node of ControlTreeView: its text and how it is drawn (font, colour, image, margin,
    /// check box), its nodes, and whether they are shown. The nodes at the top of a tree are at
    /// Level 1.
    /// </summary>
    public class TreeNode
    {
        private string text;
        private Font nodeFont;
        private Color foreColor;
        private string imageKey;
        private MailClient.Common.UI.ImageList.ImageList imageList;
        private bool allowImageInvert = true;
        private int nodeTopMargin;
        private Color checkColor;
        private bool showCheckbox = true;
        private bool isExpanded;
        private TreeNodeCollection collection;

        public TreeNode(string text)
        {
            this.text = text;
            Nodes = new TreeNodeCollection(this, null);
        }

        public string Text
        {
            get => text;
            set { text = value; ReportPropertyChanged("Text"); }
        }

        public TreeNodeCollection Nodes { get; }

        /// <summary>The node it is under; null at the top of a tree or out of one.</summary>
        public TreeNode Parent { get; private set; }

        /// <summary>The tree it is in; null out of one.</summary>
        public ControlTreeView TreeView => collection?.Tree;

        /// <summary>1 at the top of a tree (or out of one), one more under each node.</summary>
        public int Level => Parent == null ? 1 : Parent.Level + 1;

        /// <summary>The font of its text; null for the tree's.</summary>
        public Font NodeFont
        {
            get => nodeFont;
            set { nodeFont = value; ReportPropertyChanged("NodeFont"); }
        }

        /// <summary>The colour of its text; Empty for the tree's.</summary>
        public Color ForeColor
        {
            get => foreColor;
            set { foreColor = value; ReportPropertyChanged("ForeColor"); }
        }

        /// <summary>Its image among the tree's (ControlTreeView.ImageList); ImageList comes first.</summary>
        public string ImageKey
        {
            get => imageKey;
            set { imageKey = value; ReportPropertyChanged("ImageKey"); }
        }

        /// <summary>Its image while selected among the tree's.</summary>
        public string SelectedImageKey { get; set; }

        /// <summary>Its own image; null for none (or the tree's by ImageKey).</summary>
        public MailClient.Common.UI.ImageList.ImageList ImageList
        {
            get => imageList;
            set { imageList = value; ReportPropertyChanged("ImageList"); }
        }

        /// <summary>Whether its image is drawn inverted on a dark tree.</summary>
        public bool AllowImageInvert
        {
            get => allowImageInvert;
            set { allowImageInvert = value; ReportPropertyChanged("AllowImageInvert"); }
        }

        /// <summary>Space above it, in pixels.</summary>
        public int NodeTopMargin
        {
            get => nodeTopMargin;
            set { nodeTopMargin = value; ReportPropertyChanged("NodeTopMargin"); }
        }

        /// <summary>The colour of its check box; Empty for the system's.</summary>
        public Color CheckColor
        {
            get => checkColor;
            set { checkColor = value; ReportPropertyChanged("CheckColor"); }
        }

        /// <summary>Whether it has a check box when the tree shows them (ControlTreeView.CheckBoxes).</summary>
        public bool ShowCheckbox
        {
            get => showCheckbox;
            set { showCheckbox = value; ReportPropertyChanged("ShowCheckbox"); }
        }

        public bool IsExpanded => isExpanded;

        /// <summary>Where it was last drawn, in the tree's client area.</summary>
        public Rectangle Bounds { get; internal set; }

        public void Expand()
        {
            isExpanded = true;
            ReportPropertyChanged("IsExpanded");
        }

        public void Collapse()
        {
            isExpanded = false;
            ReportPropertyChanged("IsExpanded");
        }

        internal void SetOwner(TreeNode parent, TreeNodeCollection collection)
        {
            var tree = TreeView;
            Parent = parent;
            this.collection = collection;
            ReportPropertyChanged("Parent");
            if (tree != null && tree != TreeView)
                tree.NodesChanged();
        }

        protected void ReportPropertyChanged(string property)
        {
            OnPropertyChanged(property);
        }

        /// <summary>The tree draws the node anew (and lays itself out again).</summary>
        protected virtual void OnPropertyChanged(string property)
        {
            TreeView?.NodesChanged();
        }

        public override string ToString() => Text;
    }
}
