/*
 * Holds workspace cache items keyed by their title, with keys compared without regard to case.
 * Lookups read the inner dictionary directly. Rename moves an item to a new key in place, evicting
 * any other item that already holds that key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CyvaNix.Log;

namespace BriviVik.Common
{
    public class WorkspaceCacheContainer : KeyedCollection<string, WorkspaceCacheItem>
    {
        public WorkspaceCacheContainer()
            : base(StringComparer.OrdinalIgnoreCase)
        {
            // KeyedCollection leaves its inner Dictionary null until the first Add. Adding and
            // then removing one item creates it, so TryGetItemByName and Rename can use it on an
            // empty collection.
            var tmp = WorkspaceCacheItem.Empty;
            Add(tmp);
            Remove(tmp.ModuleTitle);
        }

        public bool TryGetItemByName(string key, out WorkspaceCacheItem item)
        {
            return Dictionary.TryGetValue(key, out item);
        }

        /// <summary>
        /// Rename
        /// 
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool Rename(string oldName, string newName)
        {
            if (!Dictionary.TryGetValue(oldName, out WorkspaceCacheItem item))
            {
                return false;
            }

            // 若冲突，移除现有的newName
            if (Dictionary.TryGetValue(newName, out WorkspaceCacheItem existing) && !ReferenceEquals(existing, item))
            {
                Remove(existing);
                Logger.Warn($"`WorkspaceCacheContainer`缓存中已存在`{newName}`工作区，已移除缓存");
            }

            // ChangeItemKey reads the old key from the item, so it must run before FileName, which
            // supplies ModuleTitle, is overwritten.
            ChangeItemKey(item, newName);
            item._FileHash.FileName = newName;

            return true;
        }

        protected override string GetKeyForItem(WorkspaceCacheItem item)
        {
            return item.ModuleTitle;
        }
    }


}
