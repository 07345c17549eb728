using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's flow layout panel: the standard one, painted without flicker.
    /// </summary>
    public class FlowLayoutPanelEx : FlowLayoutPanel
    {
        public FlowLayoutPanelEx()
        {
            DoubleBuffered = true;
        }
    }
}
