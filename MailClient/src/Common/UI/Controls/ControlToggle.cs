using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>An on/off switch: a check box whose Checked is the switch's state.</summary>
    public class ControlToggle : CheckBox
    {
        public ControlToggle()
        {
            UseCompatibleTextRendering = false;
        }
    }
}
