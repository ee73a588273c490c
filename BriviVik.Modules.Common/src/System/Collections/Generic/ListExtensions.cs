using System;

namespace System.Collections.Generic
{
    /// <summary>
    /// FindIndex for bound lists (BindingList, ObservableCollection) that lack List's own.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Index of the first item that matches, or -1 when none does.
        /// </summary>
        public static int FindIndex<T>(this IList<T> list, Predicate<T> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
