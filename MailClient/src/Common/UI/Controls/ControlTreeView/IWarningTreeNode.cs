using System.Drawing;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>A node that may show a warning at its right; the tree tells it where the warning is drawn.</summary>
    public interface IWarningTreeNode
    {
        bool ShowWarning { get; }

        Rectangle WarningBounds { get; set; }
    }
}
