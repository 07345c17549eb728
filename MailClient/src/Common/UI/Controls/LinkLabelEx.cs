using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>The program's link label: the standard one, with its text drawn through GDI as other controls'.</summary>
    public class LinkLabelEx : LinkLabel
    {
        public LinkLabelEx()
        {
            UseCompatibleTextRendering = false;
        }
    }
}
