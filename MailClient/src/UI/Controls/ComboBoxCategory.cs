using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Storage.Application;

namespace MailClient.UI.Controls
{
    /// <summary>
    /// Picks the categories of an item: its drop-down lists the categories of the item's kind
    /// (ParentItemType), those chosen marked with a tick; choosing one adds it to the chosen ones
    /// or takes it off. The box shows the chosen names.
    /// </summary>
    public class ComboBoxCategory : ComboBox
    {
        private const string Tick = "\u2713 ";

        private readonly List<string> selected = new List<string>();
        private bool refilling;

        public ComboBoxCategory()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>Raised when a category is chosen or taken off.</summary>
        public event EventHandler SelectedCategoriesChanged;

        public ItemType ParentItemType { get; set; } = ItemType.Event;

        /// <summary>The names of the chosen categories.</summary>
        public IEnumerable<string> AllSelectedItems => selected.ToList();

        /// <summary>Makes the categories of the names the chosen ones.</summary>
        public void SetSelectedItems(IEnumerable<string> names)
        {
            selected.Clear();
            selected.AddRange((names ?? Enumerable.Empty<string>()).Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase));
            Refill();
        }

        protected override void OnDropDown(EventArgs e)
        {
            Refill();
            base.OnDropDown(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            if (refilling || !(SelectedItem is Entry entry) || entry.Name == null)
                return;
            int index = selected.FindIndex(n => string.Equals(n, entry.Name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                selected.RemoveAt(index);
            else
                selected.Add(entry.Name);
            BeginInvoke((Action)Refill);
            SelectedCategoriesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lists the categories with the chosen ones ticked; the first entry, shown in the box, names the chosen ones.</summary>
        private void Refill()
        {
            refilling = true;
            try
            {
                BeginUpdate();
                Items.Clear();
                Items.Add(new Entry(null, string.Join(", ", selected)));
                var names = Program.CategoryManager.Categories
                    .Where(c => c.ParentTypes.HasFlag(ParentItemType))
                    .Select(c => (Name: c.Name, Text: c.ToString()))
                    .ToList();
                foreach (string name in selected.Where(n => !names.Any(c => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase))))
                    names.Add((name, name));
                foreach (var (name, text) in names)
                {
                    bool chosen = selected.Contains(name, StringComparer.OrdinalIgnoreCase);
                    Items.Add(new Entry(name, (chosen ? Tick : "   ") + text));
                }
                SelectedIndex = 0;
            }
            finally
            {
                EndUpdate();
                refilling = false;
            }
        }

        private sealed class Entry
        {
            public Entry(string name, string text)
            {
                Name = name;
                Text = text;
            }

            public string Name { get; }

            public string Text { get; }

            public override string ToString() => Text;
        }
    }
}
