/*
 * Static helpers that add or remove many items in a collection one at a time, with variants that
 * hold a lock on the target collection for the whole batch. Also provides a locked snapshot copy
 * and a remove-first-match helper for lists. The locked variants only keep out other code that
 * locks the same collection object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CyvaNix.Common
{
    public class CollectionCommon
    {
        /// <summary>
        /// 批量删除, 需要同步处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Originals"></param>
        /// <param name="Removes"></param>
        public static void RemoveBatch<T>(ICollection<T> Originals, ICollection<T> Removes)
        {
            // Each entry in Removes removes one occurrence, so a value held twice in Originals and
            // listed once in Removes leaves one copy behind.
            foreach(var tmpItem in Removes)
            {
                Originals.Remove(tmpItem);
            }
        }

        public static void RemoveBatchAsyn<T>(ICollection<T> Originals, ICollection<T> Removes)
        {
            lock(Originals)
            {
                RemoveBatch(Originals, Removes);
            }
        }


        /// <summary>
        /// Copies the items into a new list while holding the lock, so callers can enumerate the
        /// copy after the lock is released.
        /// </summary>
        public static List<T> GetListWithLock<T>(ICollection<T> Originals)
        {
            List<T> tmp = null;
            lock (Originals)
            {
                tmp = Originals.ToList();
            }

            return tmp;
        }

		/// <summary>
		/// 批量添加
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="Originals"></param>
		/// <param name="Adds"></param>
		public static void AddBatch<T>(ICollection<T> Originals, ICollection<T> Adds)
        {
            foreach (var tmpItem in Adds)
            {
                Originals.Add(tmpItem);
            }
        }

        public static void AddBatchWithLock<T>(ICollection<T> Originals, ICollection<T> Adds)
        {
            lock(Originals)
            {
                AddBatch<T>(Originals, Adds);
            }
        }
        /// <summary>
		/// 删除第一个符合条件的匹配项
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="Originals"></param>
		/// <param name="match"></param>
		/// <returns>删除一个项则认为删除成功</returns>
        public static bool Remove<T>(List<T> Originals, Predicate<T> match)
        {
            // FindIndex scans from the front, so only the first match is removed and later matches
            // stay.
            var idx = Originals.FindIndex(match);
            if (idx < 0)
                return false;
            Originals.RemoveAt(idx);
            return true;
        }

	}
}
