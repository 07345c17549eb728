using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MailClient.Common.UI
{
    public static class CommonUIUtils
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_LAYERED = 0x80000;

        /// <summary>The unit font sizes are given in to the user: points.</summary>
        public static GraphicsUnit UIFontUnit => GraphicsUnit.Point;

        /// <summary>The font's size as CSS writes it, in points (such as "9.75pt").</summary>
        public static string FontSizeToString(Font font, CultureInfo culture)
        {
            return font.SizeInPoints.ToString("0.##", culture) + "pt";
        }

        /// <summary>Puts the text on the clipboard (nothing for an empty text).</summary>
        public static void SetTextToClipboard(string text)
        {
            if (!string.IsNullOrEmpty(text))
                Clipboard.SetText(text);
        }

        /// <summary>Lets the user pick a colour, starting from the one given; OK puts the picked one in color.</summary>
        public static DialogResult ShowColorDialog(IWin32Window owner, ref Color color)
        {
            using (var dialog = new ColorDialog { Color = color, FullOpen = true })
            {
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    color = dialog.Color;
                return result;
            }
        }

        /// <summary>
        /// Makes the control's window a layered one (drawn through the compositor, so it can be
        /// see-through over what lies under it) or an ordinary one. Windows has such windows; on
        /// other systems every window is composited already and nothing is to be changed.
        /// </summary>
        public static void SetLayered(Control control, bool layered)
        {
            if (System.Environment.OSVersion.Platform != PlatformID.Win32NT || !control.IsHandleCreated)
                return;
            int style = GetWindowLong(control.Handle, GWL_EXSTYLE);
            SetWindowLong(control.Handle, GWL_EXSTYLE, layered ? style | WS_EX_LAYERED : style & ~WS_EX_LAYERED);
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Gives the control the font unless it has an equal one already, which spares it a new
        /// layout.
        /// </summary>
        public static void AssignFont(Control control, Font font)
        {
            if (!Equals(control.Font, font))
                control.Font = font;
        }

        /// <summary>Brings a form back from the task bar and to the front (shows it when it is not shown yet).</summary>
        public static void Restore(Form form)
        {
            if (!form.Visible)
                form.Show();
            if (form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            form.Activate();
        }
    }
}
