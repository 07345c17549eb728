using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// The program's label: the standard one, with its text drawn through GDI as other controls'.
    /// </summary>
    public class LabelEx : Label
    {
        public LabelEx()
        {
            UseCompatibleTextRendering = false;
        }
    }
}
