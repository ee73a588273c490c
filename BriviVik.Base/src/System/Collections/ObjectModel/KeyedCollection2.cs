/*
 * Adds TryGetValue to KeyedCollection, using the base lookup dictionary when it exists and
 * otherwise scanning the items with the same comparer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace System.Collections.ObjectModel
{
    public abstract class KeyedCollection2<TKey, TItem> : KeyedCollection<TKey, TItem>
    {
        protected KeyedCollection2()
            : this(null, 0)
        {
        }

        protected KeyedCollection2(IEqualityComparer<TKey> comparer)
            : this(comparer, 0)
        {
        }

        /// <summary>
        /// A threshold of 0 makes the base class create its dictionary on the first add; a null
        /// comparer means the key type's default comparer.
        /// </summary>
        protected KeyedCollection2(IEqualityComparer<TKey> comparer, int dictionaryCreationThreshold)
            : base(comparer, dictionaryCreationThreshold)
        {
        }

        public virtual bool TryGetValue(TKey key, out TItem item)
        {
            if (key == null) throw new ArgumentNullException("key");

            if (Dictionary != null) return Dictionary.TryGetValue(key, out item);

            if (key != null)
            {
                // Linear fallback while no dictionary exists, for example in an empty collection
                // or below the threshold; returns the first item whose key matches.
                foreach (TItem itemInWithSameKey in Items)
                {
                    if (Comparer.Equals(GetKeyForItem(itemInWithSameKey), key))
                    {
                        item = itemInWithSameKey;
                        return true;
                    }
                }
            }

            item = default(TItem);
            return false;
        }
    }
}
