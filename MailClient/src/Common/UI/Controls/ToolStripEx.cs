using MailClient.Common.UI.Controls.ControlToolStrip;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// A button of a window's main tool strip that stands for one of the window's menu actions
    /// (the window keeps the button and its menu item together).
    /// </summary>
    public class ToolStripEx : ControlToolStripButton
    {
    }
}
