using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MailClient.Utils;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// Keeps the layout the user gave a ControlToolStrip: the order of its items and where each is
    /// (by name), saved under SettingsKey in the program's settings and put back by Load. Items of
    /// the IgnoredGroups (names split by ';') are left as the code made them. An item saved as
    /// taken off the strip comes back at HiddenItemPosition.
    /// </summary>
    public class ToolStripItemsLoader : Component
    {
        private const string SettingsSubKey = "ToolStrips";

        public ToolStripItemsLoader()
        {
        }

        public ToolStripItemsLoader(IContainer container)
        {
            container?.Add(this);
        }

        public ControlToolStrip ToolStrip { get; set; }

        /// <summary>The name the layout is kept under; the strip's name when not set.</summary>
        public string SettingsKey { get; set; }

        public string IgnoredGroups { get; set; }

        public ToolStripItemPosition HiddenItemPosition { get; set; } = ToolStripItemPosition.None;

        private string Key => string.IsNullOrEmpty(SettingsKey) ? ToolStrip?.Name : SettingsKey;

        /// <summary>Whether the item is in one of the IgnoredGroups (left as the code made it).</summary>
        public bool IsIgnored(ToolStripItem item)
        {
            var ignored = (IgnoredGroups ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return !string.IsNullOrEmpty(item.GroupKey) && ignored.Contains(item.GroupKey);
        }

        /// <summary>Puts back the saved order and positions of the strip's items; with nothing saved the strip stays as it is.</summary>
        public void Load()
        {
            if (ToolStrip == null || string.IsNullOrEmpty(Key))
                return;
            string saved = RegistrySettings.GetValue<string>(Key, null, SettingsSubKey);
            if (string.IsNullOrEmpty(saved))
                return;

            var entries = new List<(string Name, ToolStripItemPosition Position)>();
            foreach (string entry in saved.Split(';'))
            {
                int colon = entry.LastIndexOf(':');
                if (colon > 0 && Enum.TryParse(entry.Substring(colon + 1), out ToolStripItemPosition position))
                    entries.Add((entry.Substring(0, colon), position));
            }

            // The saved items take, in the saved order, the places that saved items have now.
            var movable = ToolStrip.Items.Where(i => !IsIgnored(i) && entries.Any(e => e.Name == i.Name)).ToList();
            var places = movable.Select(i => ToolStrip.Items.IndexOf(i)).OrderBy(i => i).ToList();
            var ordered = entries.Select(e => movable.FirstOrDefault(i => i.Name == e.Name)).Where(i => i != null).Distinct().ToList();
            ToolStrip.SuspendLayout();
            foreach (var item in ordered)
                ToolStrip.Items.Remove(item);
            for (int i = 0; i < ordered.Count; i++)
                ToolStrip.Items.Insert(places[i], ordered[i]);
            foreach (var item in ordered)
            {
                var position = entries.First(e => e.Name == item.Name).Position;
                item.Position = position == ToolStripItemPosition.None ? HiddenItemPosition : position;
            }
            ToolStrip.ResumeLayout();
            ToolStrip.PerformLayout();
        }

        /// <summary>Keeps the order and positions of the strip's named items that are not in an ignored group.</summary>
        public void Save()
        {
            if (ToolStrip == null || string.IsNullOrEmpty(Key))
                return;
            string value = string.Join(";", ToolStrip.Items
                .Where(i => !IsIgnored(i) && !string.IsNullOrEmpty(i.Name))
                .Select(i => i.Name + ":" + i.Position));
            RegistrySettings.SetValue(Key, value, SettingsSubKey);
        }
    }
}
