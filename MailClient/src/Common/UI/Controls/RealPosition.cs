/*
 * Setting Form moves the Load and FormClosing handlers from the old window to the new one. Closing
 * writes the bounds and state as five comma-separated fields, and loading parses them back. An
 * entry that does not parse is ignored, and so is one that lies off every screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MailClient.Utils;

namespace MailClient.Common.UI.Controls
{
    /// <summary>
    /// Keeps a window's place: when the window (Form) is loaded its saved bounds and state are put
    /// back (RestoreState), when it closes they are saved (SaveSize), in the program's settings
    /// under the window's name. A saved place that is on no screen any more is not put back.
    /// </summary>
    public class RealPosition : Component
    {
        private const string SettingsSubKey = "WindowPositions";

        private Form form;

        public RealPosition()
        {
        }

        public RealPosition(IContainer container)
        {
            container?.Add(this);
        }

        public Form Form
        {
            get => form;
            // Unhooking first means a replaced window stops restoring and saving through this
            // component, and setting the same window again still leaves a single handler of each
            // kind.
            set
            {
                if (form != null)
                {
                    form.Load -= Form_Load;
                    form.FormClosing -= Form_FormClosing;
                }
                form = value;
                if (form != null)
                {
                    form.Load += Form_Load;
                    form.FormClosing += Form_FormClosing;
                }
            }
        }

        public bool RestoreState { get; set; } = true;

        public bool SaveSize { get; set; } = true;

        /// <summary>
        /// Only a null Name falls back to the type's name; an empty Name is used as the key.
        /// </summary>
        private string Key => form.Name ?? form.GetType().Name;

        private void Form_Load(object sender, EventArgs e)
        {
            if (!RestoreState)
                return;
            string saved = RegistrySettings.GetValue<string>(Key, null, SettingsSubKey);
            var parts = saved?.Split(',');
            // An entry with other than five fields, such as "10,20,800,600", or with one that does
            // not parse, leaves the window's own start place unchanged.
            if (parts == null || parts.Length != 5
                || !int.TryParse(parts[0], out int x) || !int.TryParse(parts[1], out int y)
                || !int.TryParse(parts[2], out int width) || !int.TryParse(parts[3], out int height)
                || !Enum.TryParse(parts[4], out FormWindowState state))
                return;
            var bounds = new Rectangle(x, y, width, height);
            // Touching any screen's working area, even by one pixel, is enough to restore.
            if (!Array.Exists(Screen.AllScreens, screen => screen.WorkingArea.IntersectsWith(bounds)))
                return;
            // Manual start position keeps the form's start setting from moving it away from the
            // bounds set next.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = bounds;
            // Only Maximized is applied again; a saved Minimized window opens in its normal state
            // at the saved bounds.
            if (state == FormWindowState.Maximized)
                form.WindowState = state;
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close already cancelled by an earlier handler saves nothing.
            if (!SaveSize || e.Cancel)
                return;
            // While the window is maximized or minimized, RestoreBounds holds its normal-state
            // place, so "100,50,800,600,Maximized" reopens maximized and later restores to
            // 800×600.
            var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            RegistrySettings.SetValue(Key, $"{bounds.X},{bounds.Y},{bounds.Width},{bounds.Height},{form.WindowState}", SettingsSubKey);
        }
    }
}
