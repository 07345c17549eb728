using System.Windows.Forms;

namespace MailClient.Common.UI.Controls.ControlButtons
{
    /// <summary>
    /// The program's check box: the standard one, sized to its text.
    /// </summary>
    public class ControlCheckBox : CheckBox
    {
        public ControlCheckBox()
        {
            AutoSize = true;
        }
    }
}
