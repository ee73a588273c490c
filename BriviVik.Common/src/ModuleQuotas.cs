/*
 * Keeps per-workspace instance limits for modules in a read-only table whose only entry limits the
 * quote module to 1. Lookups use a comparer that matches items by ModuleClass alone, so any item
 * of the quote class hits that entry whatever its Parameters. GetWorkspaceMaxInstanceCount and
 * IsInstanceCountLimited read the limit, and GetInstanceCount counts the already open items of the
 * same class, so a caller can compare the two.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{
    public static class ModuleQuotas
    {
        private class ModuleItemEqualityComparer : IEqualityComparer<ModuleItem>
        {
            public static readonly IEqualityComparer<ModuleItem> Default = new ModuleItemEqualityComparer();

            public bool Equals(ModuleItem x, ModuleItem y)
            {
                // Null on either side is unequal, even two nulls, so null entries are never
                // counted by GetInstanceCount.
                if (x == null || y == null)
                    return false;

                return x.ModuleClass == y.ModuleClass;
            }

            public int GetHashCode(ModuleItem obj)
            {
                // Hashes the same field that Equals compares, keeping the dictionary's lookups
                // consistent.
                return obj.ModuleClass.GetHashCode();
            }
        }

        /// <summary>
        /// 工作区中窗口实例最大个数数据源
        /// </summary>
        private static readonly IReadOnlyDictionary<ModuleItem, int> maxInstanceCountInWorkspace = new ReadOnlyDictionary<ModuleItem, int>(new Dictionary<ModuleItem, int>(ModuleItemEqualityComparer.Default)
        {
            {ModuleItemExtensions.GetQuoteItem(), 1}
        });


        /// <summary>
        /// 获取某个<see cref="ModuleItem"/>在工作区中允许的最大实例个数，无限制时返回<see cref="int.MaxValue"/>。
        /// </summary>
        /// <param name="item">功能项</param>
        /// <returns>最大实例个数</returns>
        public static int GetWorkspaceMaxInstanceCount(this ModuleItem item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            int count;
            // For an item of the quote class this returns 1; for any other item it returns
            // int.MaxValue, meaning no limit.
            return maxInstanceCountInWorkspace.TryGetValue(item, out count) ? count : int.MaxValue;
        }

        /// <summary>
        /// 确定某个<see cref="ModuleItem"/>在工作区中是否存在最大实例个数限制。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        public static bool IsInstanceCountLimited(this ModuleItem item, out int maxCount)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            
            // When no limit exists this returns false and maxCount is 0.
            return maxInstanceCountInWorkspace.TryGetValue(item, out maxCount);
        }

        /// <summary>
        /// 获取工作区中该<see cref="ModuleItem"/>已打开的实例个数。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="modules"></param>
        /// <returns></returns>
        public static int GetInstanceCount(this ModuleItem item, IEnumerable<ModuleItem> modules)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (modules == null)
                throw new ArgumentNullException(nameof(modules));

            return modules.Where(x => ModuleItemEqualityComparer.Default.Equals(x, item)).Count();
        }
    }
}
