using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MailClient.UI.Controls.SettingsControls
{
    /// <summary>
    /// A page of the settings window: it loads its settings when shown and saves them when the
    /// window is closed with OK.
    /// </summary>
    public abstract class ControlSettingsBase : UserControl
    {
        public abstract void LoadSettings();

        public abstract void SaveSettingsInternal();

        /// <summary>Shows the settings anew, as they are now.</summary>
        public abstract void Reload();

        public void SaveSettings()
        {
            SaveSettingsInternal();
        }

        /// <summary>
        /// The page's controls that showing the settings for a word leads to, by word; by default
        /// the controls with a text, by their text.
        /// </summary>
        protected virtual Dictionary<string, Control[]> GetAllowedControls()
        {
            var result = new Dictionary<string, Control[]>(StringComparer.CurrentCultureIgnoreCase);
            foreach (var control in All(this).Where(c => !string.IsNullOrWhiteSpace(c.Text)))
                result[control.Text.Replace("&", string.Empty)] = new[] { control };
            return result;
        }

        /// <summary>The first control of the page the word leads to; null without one.</summary>
        public Control FindControl(string word)
        {
            return GetAllowedControls().FirstOrDefault(p => p.Key.IndexOf(word, StringComparison.CurrentCultureIgnoreCase) >= 0).Value?.FirstOrDefault();
        }

        private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
