using System.Windows.Forms;

namespace MailClient.Common.UI.Controls
{
    /// <summary>The base of the program's views made of other controls (the reading pane): the standard user control.</summary>
    public class AutomationViewUserControl : UserControl
    {
    }
}
