using System;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class ControlExtensions
    {
        /// <summary>
        /// True when the desktop asks applications for a dark appearance. On this host that is the
        /// GTK theme hint (GTK_THEME such as "Adwaita:dark" or "Adwaita-dark"); none means light.
        /// </summary>
        public static bool IsAppInSystemDarkMode()
        {
            string theme = System.Environment.GetEnvironmentVariable("GTK_THEME");
            return theme != null && theme.IndexOf("dark", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>Marshalling.SafeBeginInvoke on the control.</summary>
        public static IAsyncResult SafeBeginInvoke(this Control control, Action action)
        {
            return Marshalling.SafeBeginInvoke(control, action);
        }
    }
}
