/*
 * Thread-safe set backed by a ConcurrentDictionary that maps each element to itself, so lookups
 * return the stored instance rather than the probe, which matters when the comparer equates
 * distinct objects.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Collections.Concurrent
{
    public class ConcurrentHashSet<T>
    {
        private readonly ConcurrentDictionary<T, T> dict;

        public ConcurrentHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer)
        {
            // Duplicate elements in the collection are skipped; the first instance is the one
            // stored.
            dict = new ConcurrentDictionary<T, T>(comparer);
            foreach (var x in collection)
                dict.TryAdd(x, x);
        }

        public ConcurrentHashSet(IEqualityComparer<T> comparer)
        {
            dict = new ConcurrentDictionary<T, T>(comparer);
        }

        public ConcurrentHashSet(IEnumerable<T> collection) : this(collection, EqualityComparer<T>.Default)
        {
        }

        public ConcurrentHashSet()
        {
            dict = new ConcurrentDictionary<T, T>();
        }

        /// <summary>
        /// If an equal element exists, its stored value is replaced by this key and returned, while
        /// the dictionary key stays the first instance.
        /// </summary>
        public T AddOrUpdate(T key)
        {
            return dict.AddOrUpdate(key, key, (_0, _1) => key);
        }

        /// <summary>
        /// Returns the equal element already stored if any, otherwise stores and returns key.
        /// </summary>
        public T GetOrAdd(T key)
        {
            return dict.GetOrAdd(key, key);
        }

        public bool TryGetValue(T key, out T value)
        {
            return dict.TryGetValue(key, out value);
        }
    }
}
