/*
 * Tidies an AppKit menu's separators so that the visible items never start or end with one and
 * never show two in a row. Hidden items are skipped throughout. The combined call runs the
 * consecutive pass first, which leaves at most one separator at each end, so each edge pass needs
 * to remove only one.
 */
using AppKit;
using ObjCRuntime;

namespace MailClient;

internal static class MenuManagerExtensions
{
    public static void RemoveRedundantSeparators(this NSMenu menu)
    {
        menu.RemoveConsecutiveSeparators();
        menu.RemoveTrailingSeparator();
        menu.RemoveLeadingSeparator();
    }

    public static void RemoveConsecutiveSeparators(this NSMenu menu)
    {
        // Starts true so a separator at the visible end counts as following another and is
        // removed. For example, visible [sep, A, sep, sep, B, sep] becomes [sep, A, sep, B].
        var last = true;

        var items = menu.Items;
        // Walking backward over the snapshot keeps lower indices valid after RemoveItemAt.
        for (int i = items.Length - 1; i >= 0; i--)
        {
            var item = items[i];
            if (item.Hidden)
                continue;

            var separator = item.IsSeparatorItem;
            if (separator && last)
            {
                menu.RemoveItemAt(i);
            }
            last = separator;
        }
    }

    public static void RemoveTrailingSeparator(this NSMenu menu)
    {
        var items = menu.Items;
        for (int i = items.Length - 1; i >= 0; i--)
        {
            var item = items[i];
            if (!item.Hidden)
            {
                if (!item.IsSeparatorItem)
                    break;

                menu.RemoveItemAt(i);
                break;
            }
        }
    }

    public static void RemoveLeadingSeparator(this NSMenu menu)
    {
        var items = menu.Items;

        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            if (!item.Hidden)
            {
                if (!item.IsSeparatorItem)
                    break;

                menu.RemoveItemAt(i);
                break;
            }
        }
    }
}
