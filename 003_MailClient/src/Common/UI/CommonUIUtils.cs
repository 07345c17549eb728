using System.Drawing;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class CommonUIUtils
    {
        /// <summary>
        /// Gives the control the font unless it has an equal one already, which spares it a new
        /// layout.
        /// </summary>
        public static void AssignFont(Control control, Font font)
        {
            if (!Equals(control.Font, font))
                control.Font = font;
        }

        /// <summary>Brings a form back from the task bar and to the front.</summary>
        public static void Restore(Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.Activate();
        }
    }
}
