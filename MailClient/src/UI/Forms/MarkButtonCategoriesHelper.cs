/*
 * Keeps a drop-down button's category entries current. Each time the drop-down opens, the previous
 * category items are removed and one item per current category is appended. Clicking one of these
 * items raises CategoryChanged with its category.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MailClient.Categories;
using MailClient.Common.UI.Controls;

namespace MailClient.UI.Forms
{
    /// <summary>
    /// Lists the categories below the fixed entries of a Mark button's drop-down each time it
    /// opens; choosing one tells CategoryChanged which.
    /// </summary>
    internal class MarkButtonCategoriesHelper
    {
        private readonly ToolStripEx button;
        private readonly ToolStripSeparator separator = new ToolStripSeparator();

        public MarkButtonCategoriesHelper(ToolStripEx button)
        {
            this.button = button;
            button.DropDownOpening += button_DropDownOpening;
        }

        public event EventHandler<CategoryItem> CategoryChanged;

        private void button_DropDownOpening(object sender, EventArgs e)
        {
            // This one separator marks where the category part begins, and everything from it to
            // the end is removed, so the fixed entries must all come before it. On the first
            // opening, or after an opening with no categories, the separator is absent and nothing
            // is removed.
            int start = button.DropDownItems.IndexOf(separator);
            if (start >= 0)
                while (button.DropDownItems.Count > start)
                    button.DropDownItems.RemoveAt(start);

            var categories = Program.CategoryManager.Categories.ToList();
            // With no categories, neither the separator nor any items are added.
            if (categories.Count == 0)
                return;

            button.DropDownItems.Add(separator);
            foreach (CategoryItem category in categories)
            {
                var item = new ToolStripMenuItemEx(category.ToString()) { Tag = category };
                item.Click += (s, a) => CategoryChanged?.Invoke(this, category);
                button.DropDownItems.Add(item);
            }
        }
    }
}
