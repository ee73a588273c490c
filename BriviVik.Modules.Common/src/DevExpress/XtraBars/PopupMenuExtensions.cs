/*
 * Adds shortcut methods for putting bar items into a popup menu or into one of its submenus. The
 * shorter overloads pass false for beginGroup, so no group separator starts before the item.
 */
using DevExpress.XtraBars;

namespace DevExpress.XtraBars
{
    public static class PopupMenuExtensions
    {
        public static void AddButton(this PopupMenu pop, BarItem item)
        {
            pop.AddButton(item, false);
        }

        public static void AddButton(this PopupMenu pop, BarItem item, bool beginGroup)
        {
            pop.ItemLinks.Add(item, beginGroup);
        }

        public static void AddChildToSub(this PopupMenu pop, BarSubItem sub, BarItem child)
        {
            pop.AddChildToSub(sub, child, false);
        }

        public static void AddChildToSub(this PopupMenu pop, BarSubItem sub, BarItem child, bool beginGroup)
        {
            // The child is added to the menu manager's item collection before it is linked into
            // the submenu.
            pop.Manager.Items.Add(child);
            sub.ItemLinks.Add(child, beginGroup);
        }
    }
}
