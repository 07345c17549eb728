using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI
{
    public static class UIUtils
    {
        /// <summary>
        /// The active form, else the last visible top-level form opened; null when none is open.
        /// </summary>
        public static Form FindTopLevelForm()
        {
            return Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(form => form.TopLevel && form.Visible && !form.IsDisposed);
        }

        /// <summary>
        /// Opens url in the system's browser: through xdg-open on Linux, through the shell elsewhere.
        /// </summary>
        public static void OpenUrl(string url)
        {
            var startInfo = Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + url.Replace("\"", "%22") + "\"") { UseShellExecute = false }
                : new ProcessStartInfo(url) { UseShellExecute = true };
            Process.Start(startInfo)?.Dispose();
        }
    }
}
