/*
 * Turns flat item collections into tree form. BuildTree recursively creates TreeNode<T> children
 * under a given parent using a caller-supplied child lookup. BuildSoundItemTree prepends a
 * synthetic root entry to a flat sound list.
 */
using DevExpress.XtraEditors;
using BriviVik.Modules.Model;
using CyvaNix.Sound;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.Common
{
    public static class TreeHelper
    {
        public static void BuildTree<T>(IEnumerable<T> itemsAll, TreeNode<T> parent,
            Func<IEnumerable<T>, T, IEnumerable<T>> childrenProperty, int expandLevel = 0)
        {
            // The lookup receives the whole collection plus the parent's item, and it runs once
            // per node. A null or empty result leaves the node as a leaf with HasChild unchanged.
            IEnumerable<T> children = childrenProperty(itemsAll, parent.Item);

            if (children == null || !children.Any()) return;
            parent.HasChild = true;
            foreach (T item in children)
            {
                TreeNode<T> child = new TreeNode<T> { Parent = parent, Item = item, Level = parent.Level + 1 };

                if (child.Level <= expandLevel)
                {
                    child.IsExpanded = true;
                }

                // Recursive calls pass expandLevel 0, so only the first level below the starting
                // parent is compared with the caller's value. Example: root Level 0 with
                // expandLevel 2 expands its Level-1 children, but Level-2 grandchildren are
                // compared against 0 and stay collapsed.
                BuildTree(itemsAll, child, childrenProperty, 0);

                // A child is attached only after its own subtree has been built.
                parent.Children.Add(child);
            }
        }


        public static List<SoundItem> BuildSoundItemTree(IEnumerable<SoundItem> soundList)
        {
            List<SoundItem> soundItems = new List<SoundItem>();
            // The synthetic root has SoundID "-1" and an empty ParentID and is placed first. The
            // other items are appended in input order, and no parent or child links are set here.
            SoundItem baseItem = new SoundItem { SoundID = "-1", Title = "所有声音", ParentID = string.Empty };
            soundItems.Add(baseItem);
            foreach (SoundItem item in soundList)
            {
                soundItems.Add(item);
            }
            return soundItems;
        }
    }
}
