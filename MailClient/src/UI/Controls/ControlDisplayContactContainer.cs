using System.Windows.Forms;

namespace MailClient.UI.Controls
{
    /// <summary>The place of an item's window where the people of the item are shown, one control each, in a row that wraps.</summary>
    public class ControlDisplayContactContainer : FlowLayoutPanel
    {
        public ControlDisplayContactContainer()
        {
            AutoSize = true;
            WrapContents = true;
        }
    }
}
