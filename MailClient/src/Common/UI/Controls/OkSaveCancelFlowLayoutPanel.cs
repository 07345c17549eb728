using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The row of a dialog's closing buttons (OK, Save, Cancel...): laid out from the right edge,
    /// the first one added standing rightmost.
    /// </summary>
    public class OkSaveCancelFlowLayoutPanel : FlowLayoutPanelEx
    {
        public OkSaveCancelFlowLayoutPanel()
        {
            FlowDirection = FlowDirection.RightToLeft;
        }
    }
}
