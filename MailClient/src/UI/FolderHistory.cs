using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MailClient.Common.UI.Controls;
using MailClient.Common.UI.Controls.ControlToolStrip;
using MailClient.Storage.Application;

namespace MailClient.UI
{
    /// <summary>
    /// The folders items were last moved (or copied) to, newest first, by kind of item: offered
    /// in the drop-downs of the Move to folder and Copy to folder buttons and menu items.
    /// </summary>
    public class FolderHistory
    {
        private const int MaxCount = 10;

        private readonly Dictionary<ItemType, List<Folder>> folders = new Dictionary<ItemType, List<Folder>>();

        /// <summary>Puts the folder first in the history of its kind.</summary>
        public void AddOrMoveToTop(ItemType type, Folder folder)
        {
            if (!folders.TryGetValue(type, out var list))
                folders[type] = list = new List<Folder>();
            list.Remove(folder);
            list.Insert(0, folder);
            if (list.Count > MaxCount)
                list.RemoveRange(MaxCount, list.Count - MaxCount);
        }

        /// <summary>The button's drop-down lists the history; choosing a folder runs action with it.</summary>
        public void SetupStripButtonEvents(ControlToolStripButton button, ItemType type, Action<Folder> action)
        {
            button.DropDownOpening += (sender, e) => fill(button.DropDownItems, type, action);
        }

        /// <summary>
        /// The menu item's sub-menu lists the history and "Other folder…"; choosing a folder runs
        /// action with it, the last one with none (so the folder is asked for).
        /// </summary>
        public void SetupMenuItemEvents(ToolStripMenuItem menuItem, ItemType type, Action<Folder> action)
        {
            menuItem.DropDownItems.Add(new ToolStripMenuItemEx(string.Empty));
            menuItem.DropDownOpening += (sender, e) =>
            {
                fill(menuItem.DropDownItems, type, action);
                if (menuItem.DropDownItems.Count > 0)
                    menuItem.DropDownItems.Add(new ToolStripSeparator());
                var other = new ToolStripMenuItemEx(Resources.UI.Mail.OtherFolder);
                other.Click += (s, a) => action(null);
                menuItem.DropDownItems.Add(other);
            };
        }

        private void fill(ToolStripItemCollection items, ItemType type, Action<Folder> action)
        {
            items.Clear();
            if (!folders.TryGetValue(type, out var list))
                return;
            foreach (Folder folder in list.Where(f => f.Store != null))
            {
                var item = new ToolStripMenuItemEx(folder.DisplayPath) { Tag = folder };
                item.Click += (s, a) => action(folder);
                items.Add(item);
            }
        }
    }
}
