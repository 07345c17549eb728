using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's table layout panel: the standard one, painted without flicker.
    /// </summary>
    public class TableLayoutPanelEx : TableLayoutPanel
    {
        public TableLayoutPanelEx()
        {
            DoubleBuffered = true;
        }
    }
}
