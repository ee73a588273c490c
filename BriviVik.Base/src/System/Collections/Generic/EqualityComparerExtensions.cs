/*
 * Builds equality comparers that compare objects by a projected key: Create wraps a selector in
 * KeyedEqualityComparer, which applies the key type's default comparer to both the equality test
 * and the hash, keeping the two consistent.
 */
using System;
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class EqualityComparerExtensions
    {
        /// <summary>
        /// Example: Create((string s) =&gt; s.Length) treats "ab" and "cd" as equal and hashes both
        /// as the int 2.
        /// </summary>
        public static IEqualityComparer<T> Create<T, TKey>(Func<T, TKey> keySelector)
        {
            return new KeyedEqualityComparer<T, TKey>(keySelector);
        }
        class KeyedEqualityComparer<T, TKey> : IEqualityComparer<T>
        {
            private readonly Func<T, TKey> keySelector;
            private readonly IEqualityComparer<TKey> keyEqualityComparer;

            public KeyedEqualityComparer(Func<T, TKey> keySelector)
                : this(keySelector, EqualityComparer<TKey>.Default)
            {

            }
            public KeyedEqualityComparer(Func<T, TKey> keySelector,
                IEqualityComparer<TKey> keyEqualityComparer)
            {
                this.keySelector = keySelector;
                this.keyEqualityComparer = keyEqualityComparer;
            }

            public bool Equals(T x, T y)
            {
                return keyEqualityComparer.Equals(keySelector(x), keySelector(y));
            }

            public int GetHashCode(T obj)
            {
                return keyEqualityComparer.GetHashCode(keySelector(obj));
            }
        }
    }
}
