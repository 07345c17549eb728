using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MailClient.Accounts;
using MailClient.Categories;
using MailClient.Common.UI.Controls;
using MailClient.Schedule;
using MailClient.Storage.Application;
using MailClient.Storage.Application.Conversation;
using MailClient.Storage.Application.Mail;

namespace MailClient.Common.UI.Controls.ControlToolStrip
{
    /// <summary>
    /// The tag button of an item's window: its drop-down lists the categories of the item's kind
    /// (ParentItemType), those the item is in checked; choosing one puts the item in it or takes
    /// it out (ToggleCategory), as a category's shortcut does. A mail's change is saved with its
    /// folder; an event's or a task's with the item's window.
    /// </summary>
    public class ToolStripSelectCategory : ControlToolStripButton
    {
        private object source;

        public ToolStripSelectCategory()
        {
            DropDownOpening += ToolStripSelectCategory_DropDownOpening;
            Click += (sender, e) => ShowDropDown();
        }

        /// <summary>Raised when the item's categories were changed here.</summary>
        public event EventHandler CategoriesChanged;

        /// <summary>The kind of item whose categories are offered.</summary>
        public ItemType ParentItemType { get; set; } = ItemType.Mail;

        /// <summary>The account the item is in, when it keeps categories of its own.</summary>
        public ICategoryAccount Account { get; private set; }

        /// <summary>Makes the item (a mail, a conversation, an event or a task) the one whose categories are shown and changed.</summary>
        public void SetSource(object item, ItemType itemType, ICategoryAccount account)
        {
            source = item;
            ParentItemType = itemType;
            Account = account;
        }

        /// <summary>The category lists of the item: a conversation's are its mails'.</summary>
        private IEnumerable<ICollection<string>> CategoryLists()
        {
            switch (source)
            {
                case MailItem mail:
                    yield return mail.CategoryNames;
                    break;
                case ConversationItem conversation:
                    foreach (var mail in conversation.MailItems)
                        yield return mail.CategoryNames;
                    break;
                case IScheduleObject scheduleObject:
                    yield return scheduleObject.CategoryNames;
                    break;
            }
        }

        private bool HasCategory(CategoryItem category)
        {
            var lists = CategoryLists().ToList();
            return lists.Count > 0 && lists.All(list => list.Contains(category.Name, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>Takes the item out of the category when it is in it (all its mails, for a conversation), else puts it in.</summary>
        public void ToggleCategory(CategoryItem category)
        {
            if (category == null || source == null)
                return;
            bool remove = HasCategory(category);
            foreach (var list in CategoryLists())
            {
                var present = list.Where(name => string.Equals(name, category.Name, StringComparison.OrdinalIgnoreCase)).ToList();
                if (remove)
                    present.ForEach(name => list.Remove(name));
                else if (present.Count == 0)
                    list.Add(category.Name);
            }
            SaveSource();
            CategoriesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SaveSource()
        {
            var folders = source switch
            {
                MailItem mail => new[] { mail.Folder },
                ConversationItem conversation => conversation.MailItems.Select(m => m.Folder).Distinct().ToArray(),
                _ => Array.Empty<Folder>()
            };
            foreach (var folder in folders.Where(f => f != null))
                folder.Store?.Save(folder);
        }

        private void ToolStripSelectCategory_DropDownOpening(object sender, CancelEventArgs e)
        {
            DropDownItems.Clear();
            foreach (var category in Program.CategoryManager.Categories.Where(c => c.ParentTypes.HasFlag(ParentItemType)))
            {
                var item = new ToolStripMenuItemEx(category.ToString()) { Checked = HasCategory(category), Tag = category };
                item.Click += (s, a) => ToggleCategory(category);
                DropDownItems.Add(item);
            }
        }
    }
}
