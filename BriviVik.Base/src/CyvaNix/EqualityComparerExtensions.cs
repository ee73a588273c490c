/*
 * Builds an equality comparer that treats two objects as equal when a caller-supplied key taken
 * from each is equal, so sets, dictionaries or Distinct can compare by one projected value. The
 * factory wraps the selector in a private comparer using the key type's default equality.
 */
using System;
using System.Collections.Generic;

namespace CyvaNix
{
    public static class EqualityComparerExtensions
    {
        public static IEqualityComparer<T> CreateEqualityComparer<T, TKey>(Func<T, TKey> keySelector)
        {
            return new KeyedEqualityComparer<T, TKey>(keySelector);
        }

        private class KeyedEqualityComparer<T, TKey> : IEqualityComparer<T>
        {
            private readonly Func<T, TKey> keySelector;
            private readonly IEqualityComparer<TKey> keyEqualityComparer;

            /// <summary>
            /// Falls back to EqualityComparer&lt;TKey&gt;.Default, so key equality uses TKey's own
            /// Equals and GetHashCode.
            /// </summary>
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
                // The selector runs once per argument on every comparison, so a costly selector is
                // paid each time.
                return this.keyEqualityComparer.Equals(this.keySelector(x), this.keySelector(y));
            }

            public int GetHashCode(T obj)
            {
                // Hashing the same projected key that Equals compares keeps the two consistent:
                // equal keys give equal hash codes.
                return this.keyEqualityComparer.GetHashCode(this.keySelector(obj));
            }
        }
    }
}
