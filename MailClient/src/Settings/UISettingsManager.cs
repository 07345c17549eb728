using System;
using System.Collections.Generic;
using MailClient.Resources.UI;
using MailClient.UI;
using MailClient.UI.Controls.SettingsControls;
using MailClient.UI.Forms;

namespace MailClient.Settings
{
    /// <summary>The settings window's pages, and the window opened on one of them.</summary>
    public static class UISettingsManager
    {
        /// <summary>A page: its name (what ShowSettings is given), its title and how it is made.</summary>
        public sealed class Page
        {
            public Page(string name, string title, Func<ControlSettingsBase> create)
            {
                Name = name;
                Title = title;
                Create = create;
            }

            public string Name { get; }

            public string Title { get; }

            public Func<ControlSettingsBase> Create { get; }
        }

        public static IReadOnlyList<Page> Pages { get; } = new[]
        {
            new Page("Profiles", SettingsWindow.Profiles, () => new ControlSettingsProfile()),
            new Page("OnlineMeetings", SettingsWindow.OnlineMeetings, () => new ControlSettingsOnlineMeetings())
        };

        /// <summary>
        /// Opens the settings window over the program's window on the page of the name, else on a
        /// page with a control the word leads to, else on the first page.
        /// </summary>
        /// <summary>Raised when a settings window has closed (its changes are made).</summary>
        public static event EventHandler SettingsChanged;

        public static void ShowSettings(string pageOrWord)
        {
            ShowSettings(pageOrWord, true);
        }

        /// <summary>As ShowSettings(pageOrWord); not modal: the window is shown and this returns at once.</summary>
        public static void ShowSettings(string pageOrWord, bool modal)
        {
            var form = new formSettings();
            form.SelectPage(pageOrWord);
            if (modal)
            {
                using (form)
                    form.ShowDialog(UIUtils.FindTopLevelForm());
                SettingsChanged?.Invoke(null, EventArgs.Empty);
                return;
            }
            form.FormClosed += (sender, e) =>
            {
                form.Dispose();
                SettingsChanged?.Invoke(null, EventArgs.Empty);
            };
            form.Show(UIUtils.FindTopLevelForm());
        }
    }
}
