/*
 * Concrete keyed collection whose key for each item comes from a delegate supplied at
 * construction, inheriting TryGetValue from KeyedCollection2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Collections.ObjectModel
{
    /// <summary>
    /// A <see cref="KeyedCollection{TKey,TItem}"/> which gets keys from the a
    /// provided delegate.
    /// </summary>
    public class KeyedCollection3<TKey, TItem> : KeyedCollection2<TKey, TItem>
    {
        private readonly Func<TItem, TKey> keySelector;

        public KeyedCollection3(Func<TItem, TKey> keySelector)
            : this(keySelector, null, 0)
        {
        }

        public KeyedCollection3(Func<TItem, TKey> keySelector,
                                IEqualityComparer<TKey> comparer)
            : this(keySelector, comparer, 0)
        {
        }

        public KeyedCollection3(Func<TItem, TKey> keySelector,
                                IEqualityComparer<TKey> comparer,
                                int dictionaryCreationThreshold)
            : base(comparer, dictionaryCreationThreshold)
        {
            this.keySelector = (keySelector ?? throw new ArgumentNullException("keySelector"));
        }
        /// <summary>
        /// The base class calls this on insert, replace and remove, so an item's key must not
        /// change while it is stored; with p =&gt; p.Id, TryGetValue(5, out p) finds the item whose
        /// Id was 5 when added.
        /// </summary>
        protected override TKey GetKeyForItem(TItem item)
        {
            return this.keySelector(item);
        }
    }
}
