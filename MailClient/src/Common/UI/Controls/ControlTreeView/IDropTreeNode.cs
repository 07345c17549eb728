using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlTreeView
{
    /// <summary>A node that takes what is dragged onto it; the tree hands it the drag events.</summary>
    public interface IDropTreeNode
    {
        /// <summary>Sets e.Effect to what a drop would do; None refuses it.</summary>
        void DragOver(DragEventArgs e);

        void DragDrop(DragEventArgs e);
    }
}
