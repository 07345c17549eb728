/*
 * Adds nothing to ContextMenuStrip; both constructors pass straight to the base, the second
 * registering with a container.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>The program's context menu: the standard one.</summary>
    public class ContextMenuStripEx : ContextMenuStrip
    {
        public ContextMenuStripEx()
        {
        }

        public ContextMenuStripEx(IContainer container)
            : base(container)
        {
        }
    }
}
