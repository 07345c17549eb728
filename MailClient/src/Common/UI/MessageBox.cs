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
            return System.Windows.Forms.MessageBox.Show(MailClient.UI.UIUtils.FindTopLevelForm(), text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>Owned by owner, else by the program's top-level window; shown on the owner's thread when asked from another (work running under a progress window).</summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            if (owner is Control control && control.IsHandleCreated && control.InvokeRequired)
                return (DialogResult)control.Invoke((Func<DialogResult>)(() => Show(owner, text, caption, buttons, icon)));
            return System.Windows.Forms.MessageBox.Show(owner ?? MailClient.UI.UIUtils.FindTopLevelForm(), text, caption, buttons, icon);
        }
    }
}
