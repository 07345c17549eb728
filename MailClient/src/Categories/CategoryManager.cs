using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using MailClient.Storage.Application;

namespace MailClient.Categories
{
    /// <summary>
    /// The categories (tags) items are marked with: those kept in categories.json in the data
    /// folder (each its name, shown name, colour, the kinds of item it is for and its shortcut),
    /// read when first asked for and again on Refresh.
    /// </summary>
    public class CategoryManager
    {
        public const string FileName = "categories.json";

        private sealed class CategoryRecord
        {
            public string Name { get; set; }

            public string DisplayName { get; set; }

            public int? Color { get; set; }

            public ItemType? ParentTypes { get; set; }

            public Keys? Shortcut { get; set; }
        }

        private List<CategoryItem> categories;

        /// <summary>Raised when the categories may have changed, such as tags found on a server; views reload them.</summary>
        public event EventHandler Refresh;

        /// <summary>The categories, in the order they are kept.</summary>
        public IEnumerable<CategoryItem> Categories => categories ??= Load();

        public void TriggerRefresh()
        {
            categories = null;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The category whose shortcut the keys are; null when none has it.</summary>
        public CategoryItem GetCategory(Keys keys)
        {
            return keys == Keys.None ? null : Categories.FirstOrDefault(c => c.Shortcut == keys);
        }

        private static List<CategoryItem> Load()
        {
            string path = Program.DataLocation == null ? null : Path.Combine(Program.DataLocation, FileName);
            if (path == null || !File.Exists(path))
                return new List<CategoryItem>();
            var records = JsonSerializer.Deserialize<List<CategoryRecord>>(File.ReadAllText(path)) ?? new List<CategoryRecord>();
            return records.Where(r => !string.IsNullOrEmpty(r.Name)).Select(r => new CategoryItem(r.Name, r.DisplayName ?? r.Name, r.Color)
            {
                ParentTypes = r.ParentTypes ?? CategoryItem.AllItemTypes,
                Shortcut = r.Shortcut ?? Keys.None
            }).ToList();
        }
    }
}
