using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's menu item: the standard one.
    /// </summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        public ToolStripMenuItemEx()
        {
        }

        public ToolStripMenuItemEx(string text)
            : base(text)
        {
        }
    }
}
