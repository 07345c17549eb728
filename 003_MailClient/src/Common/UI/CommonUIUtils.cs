using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class CommonUIUtils
    {
        /// <summary>Brings the form back from the task bar when minimized, and to the front.</summary>
        public static void Restore(Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.Activate();
        }
    }
}
