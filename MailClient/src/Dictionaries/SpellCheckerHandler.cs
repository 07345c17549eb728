using System;
using System.Globalization;
using System.Windows.Forms;
using MailClient.Resources.UI;

namespace MailClient.Dictionaries
{
    /// <summary>
    /// The spelling check a window's editors share: its settings, and the language menu that
    /// changes them. SpellCheckerChanged tells the editors to take the new checker.
    /// </summary>
    public class SpellCheckerHandler
    {
        public SpellCheckerHandler(SpellCheckerSettings spellCheckerSettings, IWin32Window owner)
        {
            SpellCheckerSettings = spellCheckerSettings;
            spellCheckerSettings.ActiveSettingChanged += (sender, e) => SpellCheckerChanged?.Invoke(this, EventArgs.Empty);
        }

        public SpellCheckerSettings SpellCheckerSettings { get; }

        /// <summary>Raised when the language checked in changes.</summary>
        public event EventHandler SpellCheckerChanged;

        /// <summary>Raised when the checker's words change (a word added to or removed from the user's words).</summary>
        public event EventHandler SpellCheckerNeedsUpdate;

        /// <summary>Adds a menu item for each installed language, the active one checked; a click makes it the active one.</summary>
        public void CreateContextMenu(ToolStripItemCollection items)
        {
            var available = SpellCheckerSettings.AvailableSettings;
            if (available.Count == 0)
            {
                items.Add(new ToolStripMenuItem(HtmlEditorDialogs.NoLanguages) { Enabled = false });
                return;
            }
            string active = SpellCheckerSettings.ActiveSetting?.FilePair.CultureString;
            foreach (var setting in available)
            {
                string culture = setting.FilePair.CultureString;
                string text;
                try
                {
                    text = new CultureInfo(culture).DisplayName;
                }
                catch (CultureNotFoundException)
                {
                    text = culture;
                }
                var item = new ToolStripMenuItem(text) { Tag = culture, Checked = culture == active };
                item.Click += (sender, e) => SpellCheckerSettings.SetActiveLanguage(culture);
                items.Add(item);
            }
        }

        /// <summary>Tells the editors that the checker's words changed.</summary>
        public void OnSpellCheckerNeedsUpdate()
        {
            SpellCheckerNeedsUpdate?.Invoke(this, EventArgs.Empty);
        }
    }
}
