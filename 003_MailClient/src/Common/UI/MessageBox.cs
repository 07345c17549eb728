using System.Windows.Forms;
using MailClient.UI;

namespace MailClient.Common.UI
{
    /// <summary>
    /// The program's message box: the Windows Forms one, owned by the program's top-level window
    /// when one is open.
    /// </summary>
    public static class MessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(UIUtils.FindTopLevelForm(), text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
