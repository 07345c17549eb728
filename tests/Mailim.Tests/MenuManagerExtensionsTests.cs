/*
 * Checks the menu extension that drops redundant separators: leading, trailing and doubled ones
 * go, while hidden items stay in the menu but neither count as visible content between separators
 * nor end a run of them.
 */
using System.Linq;
using AppKit;
using Xunit;

namespace MailClient.Tests
{
    public class MenuManagerExtensionsTests
    {
        private static NSMenu Menu(params NSMenuItem[] items)
        {
            var menu = new NSMenu();
            foreach (var item in items)
                menu.AddItem(item);
            return menu;
        }

        private static NSMenuItem Hidden(NSMenuItem item)
        {
            item.Hidden = true;
            return item;
        }

        [Fact]
        public void RedundantSeparatorsGoAndHiddenItemsNeitherCountNorBreakARun()
        {
            var hiddenItem = Hidden(new NSMenuItem("hidden"));
            // The separators on either side of the hidden item form one run, and only the later
            // one is kept, so the result reads Open, hidden, separator, Save, last. The trailing
            // separator goes because only a hidden item follows it.
            var menu = Menu(NSMenuItem.SeparatorItem, new NSMenuItem("Open"), NSMenuItem.SeparatorItem, hiddenItem,
                NSMenuItem.SeparatorItem, new NSMenuItem("Save"), NSMenuItem.SeparatorItem, Hidden(new NSMenuItem("last")));

            menu.RemoveRedundantSeparators();

            Assert.Equal(new[] { "Open", "hidden", "", "Save", "last" }, menu.Items.Select(i => i.Title).ToArray());
            Assert.Equal(new[] { false, false, true, false, false }, menu.Items.Select(i => i.IsSeparatorItem).ToArray());
        }
    }
}
