using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        /// <summary>
        /// Throws on null, unlike IsNullOrEmpty.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

        public static bool IsNotEmpty<T>(this IEnumerable<T> source) => source != null && source.Any();

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
