/*
 * Lets the user switch between settings pages and save the ones they opened. Picking an entry in
 * the left list calls ShowPage, which builds that page control on first use, caches it by page
 * name, loads its settings and swaps it into the right-hand panel. Because only cached pages are
 * saved, OK writes back just the pages that were shown, and Cancel writes nothing. Dispose frees
 * the cached pages that are not currently docked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Resources.UI;
using MailClient.UI.Controls.SettingsControls;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// The settings window: the list of pages at the left, the page chosen at the right. Each page
    /// loads its settings when first shown; OK saves the pages shown.
    /// </summary>
    public class formSettings : BorderlessBaseForm
    {
        private readonly ListBox listPages = new ListBox { Dock = DockStyle.Left, Width = 160, IntegralHeight = false };
        private readonly Panel panelPage = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12, 0, 0, 0) };
        /// <summary>
        /// Keyed by page name, so a page is created and loaded once and keeps unsaved edits while
        /// the user switches between pages.
        /// </summary>
        private readonly Dictionary<string, ControlSettingsBase> loaded = new Dictionary<string, ControlSettingsBase>();

        public formSettings()
        {
            Text = SettingsWindow.Settings;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(760, 480);
            Padding = new Padding(12);
            foreach (var page in MailClient.Settings.UISettingsManager.Pages)
                listPages.Items.Add(page);
            listPages.DisplayMember = nameof(MailClient.Settings.UISettingsManager.Page.Title);
            listPages.SelectedIndexChanged += (sender, e) => ShowPage((MailClient.Settings.UISettingsManager.Page)listPages.SelectedItem);
            var ok = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK };
            // Pages never opened are not in the cache, so their stored settings are left
            // untouched.
            ok.Click += (sender, e) => loaded.Values.ToList().ForEach(p => p.SaveSettings());
            var cancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // The flow runs right to left, so cancel ends up rightmost with ok to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The panel is added first so that it fills whatever space the button bar and the list
            // leave.
            Controls.Add(panelPage);
            Controls.Add(listPages);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The page shown.</summary>
        public ControlSettingsBase CurrentPage => panelPage.Controls.OfType<ControlSettingsBase>().FirstOrDefault();

        /// <summary>Shows the page of the name, else the first page with a control the word leads to (focused).</summary>
        public void SelectPage(string pageOrWord)
        {
            var pages = listPages.Items.Cast<MailClient.Settings.UISettingsManager.Page>().ToList();
            var page = pages.FirstOrDefault(p => p.Name == pageOrWord);
            // A null or empty word selects the first page; with no pages this selects nothing.
            if (page != null || string.IsNullOrEmpty(pageOrWord))
            {
                listPages.SelectedItem = page ?? pages.FirstOrDefault();
                return;
            }
            foreach (var candidate in pages)
            {
                // Selecting raises SelectedIndexChanged, which runs ShowPage, so the search
                // creates and loads each page it visits until one matches, and all of them are
                // saved on OK.
                listPages.SelectedItem = candidate;
                if (CurrentPage.FindControl(pageOrWord) is Control control)
                {
                    ActiveControl = control;
                    return;
                }
            }
            listPages.SelectedIndex = 0;
        }

        private void ShowPage(MailClient.Settings.UISettingsManager.Page page)
        {
            if (page == null)
                return;
            if (!loaded.TryGetValue(page.Name, out var control))
            {
                control = page.Create();
                control.Dock = DockStyle.Fill;
                loaded[page.Name] = control;
                control.LoadSettings();
            }
            // Clear only detaches the previous page; it stays cached and is not disposed here.
            panelPage.Controls.Clear();
            panelPage.Controls.Add(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                loaded.Values.Where(p => p.Parent == null).ToList().ForEach(p => p.Dispose());
            base.Dispose(disposing);
        }
    }
}
