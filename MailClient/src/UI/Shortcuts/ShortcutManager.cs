using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace MailClient.UI.Shortcuts
{
    /// <summary>
    /// The keyboard shortcuts of the windows' menu items, by window and action: put on the menu
    /// items when a window is made, and found again when a key is pressed.
    /// </summary>
    public static class ShortcutManager
    {
        /// <summary>The shortcuts by window type name, then by action (the menu item's name after its last '_').</summary>
        private static readonly Dictionary<string, Dictionary<string, Keys>> shortcuts = new Dictionary<string, Dictionary<string, Keys>>
        {
            ["formMail"] = new Dictionary<string, Keys>
            {
                ["Reply"] = Keys.Control | Keys.R,
                ["ReplyAll"] = Keys.Control | Keys.Shift | Keys.R,
                ["Forward"] = Keys.Control | Keys.L,
                ["Delete"] = Keys.Delete,
                ["Previous"] = Keys.Control | Keys.Oemcomma,
                ["Next"] = Keys.Control | Keys.OemPeriod,
                ["SaveAs"] = Keys.Control | Keys.S,
                ["Print"] = Keys.Control | Keys.P,
                ["MarkAsRead"] = Keys.Control | Keys.Q,
                ["MarkAsUnread"] = Keys.Control | Keys.U,
                ["FollowUp"] = Keys.Control | Keys.Shift | Keys.G,
                ["MoveToFolder"] = Keys.Control | Keys.Shift | Keys.V,
            },
        };

        /// <summary>Raised when the shortcuts have been changed.</summary>
        public static event EventHandler ShortcutsChanged;

        /// <summary>The shortcut of an action of a window; none when it has none.</summary>
        public static Keys GetCustomShortcut(Type formType, string action)
        {
            return shortcuts.TryGetValue(formType.Name, out var actions) && actions.TryGetValue(action, out Keys keys) ? keys : Keys.None;
        }

        /// <summary>Puts the shortcuts on the window's menu items (its menuItem_* fields), each by the action its name ends with.</summary>
        public static void ChangeShortcutsForForm(Form form)
        {
            foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (!typeof(ToolStripMenuItem).IsAssignableFrom(field.FieldType) || !field.Name.StartsWith("menuItem_", StringComparison.Ordinal))
                    continue;
                if (field.GetValue(form) is ToolStripMenuItem item)
                {
                    string action = field.Name.Substring(field.Name.LastIndexOf('_') + 1);
                    Keys keys = GetCustomShortcut(form.GetType(), action);
                    if (keys != Keys.None)
                        item.ShortcutKeys = keys;
                }
            }
        }

        /// <summary>Clicks the enabled item of the menu (or of its sub-menus) that has the shortcut; true when one was found.</summary>
        public static bool FindAndClickOnMenuItemWithShortcut(ToolStripMenuItem menuItem, Keys keyData)
        {
            if (!menuItem.Enabled)
                return false;

            if (menuItem.ShortcutKeys == keyData && keyData != Keys.None)
            {
                menuItem.PerformClick();
                return true;
            }

            foreach (ToolStripItem item in menuItem.DropDownItems)
                if (item is ToolStripMenuItem subItem && FindAndClickOnMenuItemWithShortcut(subItem, keyData))
                    return true;

            return false;
        }

        /// <summary>Whether keyData is the shortcut of the enabled menu item.</summary>
        public static bool IsValidMenuShortcut(Type formType, ToolStripMenuItem menuItem, Keys keyData)
        {
            return menuItem.Enabled && menuItem.ShortcutKeys != Keys.None && menuItem.ShortcutKeys == keyData;
        }
    }
}
