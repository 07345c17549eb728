using System.Windows.Forms;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The base of the program's windows and dialogs.
    /// </summary>
    public class BorderlessBaseForm : Form
    {
    }
}
